/*
 * Builds a list of RadioSelectionCell options from Items and tracks a single cell shown as
 * selected. Callers set Items, SelectedItemID and the layout flags, then call DrawItems once. A
 * tap on a cell moves the selection, updates SelectedItemID and raises ItemSelected.
 */
using System;
using SelteTec.Styles;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.RadioSelection
{
    public class RadioSelectionListView: StackLayout
    {
        public IList<RadioSelectionListItem> Items { get; set; }
        public int SelectedItemID { get; set; }
        public string ControlID { get; set;}
        public bool IsLarge { get; set; }
        public bool IsHorizontal { get; set; }

        public event EventHandler ItemSelected;

        RadioSelectionCell selectedCell = null;

        public RadioSelectionListView()
        {
            Spacing = 0;
            Orientation = StackOrientation.Vertical;
            BackgroundColor = Colors.white;
        }

        public void DrawItems() {
            if (Items == null) {
                throw new Exception("Need to add items first");
            }
            // Tiles are laid out side by side with padding and no dividers; the list form puts a
            // divider above the first cell and below each cell.
            if (IsHorizontal) {
                Orientation = StackOrientation.Horizontal;
                Padding = new Thickness(50, 100, 50, 0);
                BackgroundColor = Color.Transparent;
            }
            else {
                Children.Add(CellFactory.CellDivider());
            }
            foreach (RadioSelectionListItem item in Items) {
                RadioSelectionCell sendLogCell = new RadioSelectionCell();
                sendLogCell.SetTitleAndID(item.Title, item.ID, IsLarge, item.IconImagePrefix, item.DetailText, IsHorizontal);
                sendLogCell.SetOnTappedCallback(OnItemSelected);
                Children.Add(sendLogCell);
                if (!IsHorizontal) {
                    Children.Add(CellFactory.CellDivider());
                }
                // The cell whose ID matches SelectedItemID starts highlighted and becomes the one
                // to unselect on the next tap.
                if (item.ID == SelectedItemID) {
                    sendLogCell.ShowSelected();
                    selectedCell = sendLogCell;
                }
                if (item.Disabled) {
                    sendLogCell.IsEnabled = false;
                    sendLogCell.Opacity = 0.75;
                }
            }
        }


        /// <summary>
        /// Tapping the already selected cell unselects and reselects it and still raises
        /// ItemSelected. Listeners get null args and read SelectedItemID for the choice.
        /// </summary>
        void OnItemSelected(object sender, EventArgs args) {
            if (selectedCell != null) {
                selectedCell.ShowUnselected();
            }
            RadioSelectionCell cell = sender as RadioSelectionCell;
            cell.ShowSelected();

            selectedCell = cell;
            SelectedItemID = cell.ItemID;

            if (ItemSelected != null) {
                ItemSelected (this, null);
            }
        }
    }
}
