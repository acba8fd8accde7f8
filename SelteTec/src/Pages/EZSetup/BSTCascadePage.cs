/*
 * Builds a four-by-four grid of status tiles from a JSON list of BST entries, placing the run of
 * entries by the id of the first one. OnJsonStringRecieved deserializes the payload and passes it
 * to the base configuration. It then builds equal star-sized rows and columns and walks all 16
 * positions row by row, taking the next list entry whenever the position falls inside the occupied
 * span. BSTGridCell turns each entry, or its absence, into a framed tile whose background follows
 * the entry's color name. The grid is centered in a stack and handed to the base scroll-view
 * builder as the page content.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using SelteTec.Pages.EZSetup.Base;
using SelteTec.Styles;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.EZSetup;
using SelteTec.Contracts.EZSetup;
using SelteTec.UI.Factories;
using SelteTec.UI.UnitStatus;

namespace SelteTec.Pages.EZSetup
{
    public class BSTCascadePage : BasePage
    {
        public BSTCascadePage() : base("EZ Setup BST Cascade Page")
        {
            pageDataShouldRefresh = true;
            SetPageID("ezd_111111");
        }

        //
        // EZ JSON
        //
        protected override void OnJsonStringRecieved(string jsonString)
        {
            JsonBSTCascadeStatusPage json = JsonConvert.DeserializeObject<JsonBSTCascadeStatusPage>(jsonString);
            ConfigureWithBaseJson(json);

            IList<JsonBSTCascadeStatusData> bstList = json.bstl;

			// Stops with an alert on a null or empty list, which also keeps the bstList[0] read
			// below from failing; the base configuration above has already run by then.
			if (json.bstl == null || json.bstl.Count == 0) 
			{
				DisplayAlert("No BSTL Set in the JSON.", null, "OK");
				return;
			}

			Grid grid = new Grid
			{
				RowSpacing = 2,
				ColumnSpacing = 2,
				Margin = new Thickness(20)
			};
            // Each pass adds one row and one column, so the loop yields four of each, all at a
            // quarter star share.
            for (int i = 0; i < 4; i++)
            {
                RowDefinition row = new RowDefinition{
                    Height = new GridLength(1.0 / 4.0, GridUnitType.Star)
                };
                ColumnDefinition column = new ColumnDefinition{
                    Width = new GridLength(1.0 / 4.0, GridUnitType.Star)
                };
                grid.RowDefinitions.Add(row);
                grid.ColumnDefinitions.Add(column);
            }

            // iPad portrait width is / 3 so 450 will make it 1/3 of that nice.
            if(Device.Idiom == TargetIdiom.Tablet) {
                grid.WidthRequest = 450;
                grid.HeightRequest = 450;
            }

            // Where 0 is index 1 in the grid.
            int startIndex = 0;
            int endIndex = bstList.Count;

            JsonBSTCascadeStatusData cellData = bstList[0];

            // Ids are 1-based and grid positions 0-based. For example, a first id of 5 with three
            // entries gives startIndex 4 and endIndex 7, so positions 4, 5 and 6 (row 1, columns 0
            // to 2) are filled.
            startIndex = cellData.id - 1;
            endIndex += startIndex;

            int dataIndex = 0;
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    // Row-major position, from 0 at the top left to 15 at the bottom right.
                    int gridPos = 4 * row + col;
                    // Entries go into the span in list order, not matched by their own ids. A span
                    // that runs past position 15 is cut off, because the loops never reach
                    // further.
                    if(gridPos >= startIndex && gridPos < endIndex) {
                        cellData = bstList[dataIndex];
                        dataIndex++;
                    } else {
                        cellData = null;
                    }
                
                    // A null cellData gives a faded empty tile, so every one of the 16 cells is
                    // always present.
                    Frame cell = BSTGridCell(gridPos, cellData);

                    grid.Children.Add(cell, col, row);
                }
            }

			StackLayout gridStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			gridStack.Children.Add(grid);

			Content = GetMainScrollViewWithJson(json, gridStack);
        }

        /// <summary>
        /// There are three outcomes. Null data gives a faded grey placeholder. An entry with a
        /// color gives a colored tile showing its id, a spacer and its text. An entry whose color
        /// is null is left as a plain grey frame with no content.
        /// </summary>
        public Frame BSTGridCell(int index, JsonBSTCascadeStatusData bstData = null) 
        {
            Frame frame = new Frame() {
                CornerRadius = 0,
                Padding = new Thickness(0, 13, 0, 7),
                HasShadow = false,
                BackgroundColor = Colors.lightGrey,
                BorderColor = Colors.grey
            };

            if (bstData == null)
            {
                frame.BackgroundColor = Colors.lightGrey;
                frame.Opacity = 0.3;
            } 
            else if (bstData.c != null)
            {
                Image icon = ImageFactory.BSTSuccessIcon(false);

                Label numLabel = LabelFactory.GetLabel(bstData.id.ToString(), 24,
                                                       Colors.textBlack,
                                                       CustomFont.Brutal_Medium);
                numLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                
                Label statusLabel = LabelFactory.GetLabel(bstData.t, 20,
														  Colors.textBlack,
														  CustomFont.Brutal_Regular);
                statusLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;

                // Invisible spacer (opacity 0) that keeps a gap between the number and the status
                // text.
                StackLayout iconStack = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0,
                };

                // Lowercasing makes the match case-insensitive, so "Green" selects green. Unknown
                // names keep the grey background with white text.
                string colorName   = bstData.c.ToLower();
                Color bgColor      = Colors.grey;
                Color textColor    = Colors.white;

                switch(colorName) {
                    case "red":
                        bgColor = Colors.red;
                        break;
                    case "yellow":
                        bgColor = Colors.yellow;
                        break;
                    case "green":
                        bgColor = Colors.green;
                        break;
                    case "orange":
                        bgColor = Colors.orange;
                        break;
                    case "white":
                        bgColor = Colors.white;
                        // White is the one background that switches the text to black so it stays
                        // readable.
                        textColor = Colors.black;
                        break;
                    default:
                        break;
                }

                frame.BackgroundColor = bgColor;
                numLabel.TextColor = textColor;
                statusLabel.TextColor = textColor;

                StackLayout stack = new StackLayout();
                stack.Children.Add(numLabel);
                stack.Children.Add(iconStack);
                stack.Children.Add(statusLabel);
                frame.Content = stack;
            }

            return frame;
        }
    }
}
