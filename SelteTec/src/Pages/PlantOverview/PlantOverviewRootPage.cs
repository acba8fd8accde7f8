/*
 * Builds the plant overview screen and refreshes it from each JSON payload passed to
 * OnJsonStringRecieved. On the first payload, while pageContentLoaded is false, MainStack builds
 * the layout through TopStack and BottomNav and stores the views it creates in fields. Every
 * payload then writes into those stored views: unit hex colours, the fire rate and firing count,
 * up to two application panels, and the system return and outdoor air values. The update code
 * depends on those fields, so the layout must be built before any update runs. A SizeChanged
 * handler rescales the unit views to the real width, and taps open unit status pages or the event
 * history page.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Newtonsoft.Json;
using SelteTec.UI.Factories;
using SelteTec.Data.JsonObjects.PlantStaus;
using SelteTec.DRANEDOR.Utils;

namespace SelteTec.Pages.PlantOverview
{
    public class PlantOverviewRootPage : BasePage
    {
        /// <summary>
        /// TopStack fills this in order, boilers from ul first and then water heaters from spl.
        /// Every payload reads it to recolour hex images, and every size change reads it to resize
        /// units.
        /// </summary>
        IList<PlantUnitView> unitViews;

        PlantTopDataView topDataView;
        PlantApplicationView appView1;
        BoxView appViewDivider;
        PlantApplicationView appView2;
        PlantDetailColumn systemReturnView;
        PlantDetailColumn outdoorAirTempView;
        /// <summary>
        /// Set only when TopStack picks the two-row layout for more than 8 units, so it stays null
        /// otherwise and the size handler checks for that.
        /// </summary>
        StackLayout twoRowContainer;

        public PlantOverviewRootPage() : base("Plant Overview")
        {
            unitViews = new List<PlantUnitView>();
            this.Title = "Plant Overview";

            pageDataShouldRefresh = true;
            SetPageID("po_0", true);
        }

        protected override void OnJsonStringRecieved(string jsonString)
        {
            var jsonObject = JsonConvert.DeserializeObject<JsonPlantStatusPage>(jsonString);

            ConfigureWithBaseJson(jsonObject);

            // The layout is built only once and later payloads only update existing views. A
            // change in the number of units after the first payload therefore adds or removes no
            // unit views.
            if (!pageContentLoaded)
            {
                var mainStack = MainStack(jsonObject);
                Content = GetMainScrollViewWithJson(jsonObject, mainStack);
            }

            #region Unit Status

            // Each unit view looks for its id first in ul and, only if it is absent there, in the
            // optional spl list. Every matching entry recolours it, so with duplicate ids the last
            // one wins, and a view whose id is in neither list keeps its previous hex image.
            foreach (var view in unitViews)
            {
                bool didFindUnit = false;
                foreach (var unitData in jsonObject.ul)
                {
                    if (view.unitID == unitData.id)
                    {
                        view.UpdateHexImageColor(unitData.hc);
                        didFindUnit = true;
                    }
                }

                if (!didFindUnit && jsonObject.spl != null)
                {
                    foreach (var unitData in jsonObject.spl)
                    {
                        if (view.unitID == unitData.id)
                        {
                            view.UpdateHexImageColor(unitData.hc);
                        }
                    }
                }
            }

            #endregion

            // When pfr is null the label is set to an empty string, replacing the "--"
            // placeholder. Both the small percent sign and the ASCII one are stripped because
            // PlantTopDataView draws its own "%" label, so "45%" becomes "45".
            var fireRate = "";
            if (jsonObject.pfr != null)
            {
                fireRate = StringUtils.RemoveCharacterFromString(jsonObject.pfr, "﹪");
                fireRate = StringUtils.RemoveCharacterFromString(fireRate, "%");
            }

            topDataView.UpdateValues(fireRate, jsonObject.fm);

            // Both panels are hidden first and shown again only for entries present, so an
            // application missing from this payload disappears from the screen.
            appView1.IsVisible = false;
            appView2.IsVisible = false;

            // The first entry fills appView1 and every later entry fills appView2. With three
            // entries the third overwrites the second, so only the first and last are shown.
            var applicationView = appView1;
            if (jsonObject.al != null)
            {
                foreach (var applicationData in jsonObject.al)
                {
                    // The icon comes from k: "dhw" and "o" have their own icons, and any other
                    // value, null included, falls back to space heating.
                    var applicationIcon = "icon_plant_sh";
                    if (applicationData.k == "dhw") applicationIcon = "icon_plant_dhw";
                    else if (applicationData.k == "o") applicationIcon = "icon_plant_o";

                    applicationView.SetValues(applicationIcon, applicationData.t, applicationData.sp, applicationData.fr);
                    applicationView.IsVisible = true;

                    applicationView = appView2;
                }

                // With one panel the divider is hidden and appView1 is centred. With two, the
                // divider returns and appView1 starts left on tablets or fills on phones. When al
                // is null this whole block is skipped and the divider and alignment keep their
                // previous state.
                if (!appView2.IsVisible)
                {
                    appViewDivider.IsVisible = false;
                    appView1.HorizontalOptions = LayoutOptions.CenterAndExpand;
                }
                else
                {
                    appViewDivider.IsVisible = true;
                    if (Tablet())
                    {
                        appView1.HorizontalOptions = LayoutOptions.StartAndExpand;
                    }
                    else
                    {
                        appView1.HorizontalOptions = LayoutOptions.FillAndExpand;
                    }
                }
            }

            systemReturnView.SetValue(jsonObject.sr);
            outdoorAirTempView.SetValue(jsonObject.oat);
        }

        #region Page Layout

        /// <summary>
        /// Stacks four sections vertically: the top grid with units, the application panels, the
        /// detail columns and the history navigation. Both application panels start with the space
        /// heating icon and get real values only from OnJsonStringRecieved.
        /// </summary>
        StackLayout MainStack(JsonPlantStatusPage json)
        {
            var mainStack = new StackLayout()
            {
                Spacing = 0
            };
            mainStack.VerticalOptions = LayoutOptions.FillAndExpand;

            // Besides returning the grid, TopStack assigns topDataView, fills unitViews and may
            // set twoRowContainer, all of which the update code uses.
            var topStack = TopStack(json.ul, json.spl);
            mainStack.Children.Add(topStack);

            var applicationContainerView = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30,0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = SelteTec.Styles.Colors.white
            };

            appView1 = new PlantApplicationView(PlantApplicationIconID.SpaceHeating, GetTerm("sp"), GetTerm("fr"));
            applicationContainerView.Children.Add(appView1);

            appViewDivider = CellFactory.CellDivider(Tablet());
            applicationContainerView.Children.Add(appViewDivider);

            appView2 = new PlantApplicationView(PlantApplicationIconID.SpaceHeating, GetTerm("sp"), GetTerm("fr"));
            applicationContainerView.Children.Add(appView2);

            mainStack.Children.Add(applicationContainerView);

            // On tablets the two panels sit side by side with a divider 2 wide; on phones they
            // stack vertically.
            if (Tablet())
            {
                applicationContainerView.Orientation = StackOrientation.Horizontal;
                appView1.HorizontalOptions = LayoutOptions.StartAndExpand;
                appView2.HorizontalOptions = LayoutOptions.EndAndExpand;

                applicationContainerView.Padding = new Thickness(30,20);
                appViewDivider.WidthRequest = 2;
            }

            var detailContainer = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30,25,30,35)
            };

            systemReturnView = new PlantDetailColumn(PlantDetailIconID.SystemReturn, GetTerm("sr"), Tablet());
            detailContainer.Children.Add(systemReturnView);

            outdoorAirTempView = new PlantDetailColumn(PlantDetailIconID.OutdoorAirTemp, GetTerm("oat") , Tablet());
            detailContainer.Children.Add(outdoorAirTempView);

            mainStack.Children.Add(detailContainer);

            var bottomNav = BottomNav();
            mainStack.Children.Add(bottomNav);

            return mainStack;
        }

        /// <summary>
        /// Runs whenever the top stack resizes and passes one width to every unit view, and each
        /// view divides that width by its own divisor.
        /// </summary>
        void OnUnitStackSizeChanged(object sender, System.EventArgs args)
        {
            int width = (int)(sender as StackLayout).Width;

            // Phones place the fire rate block above the units, so units get nearly the full
            // width: 375 becomes 355, and a divisor 4 unit gets 88 by integer division. Tablets
            // put that block beside the units, so units get 62.5% of the width: 1024 becomes 640,
            // and a divisor 9 unit gets 71, less 2 inside UpdateWidth.
            if (Phone())
            {
                width -= 20;
            }
            else
            {
                //Modify width to match the unit stack size change made for the 2-row container
                width = (int)(width * 0.625);

                // The same reduced width bounds the two-row container, so both rows share it.
                if (twoRowContainer != null)
                {
                    twoRowContainer.WidthRequest = width;
                }
            }

            foreach (var view in unitViews)
            {
                view.UpdateWidth(width);
            }
        }

        /// <summary>
        /// Builds the top area: the fire rate block plus one or two rows of unit views over a
        /// background image, returned as a single-cell grid. The combined count of boilers and
        /// water heaters decides the row count, divisor, spacing and margin.
        /// </summary>
        Grid TopStack(
            IList<JsonPlantStatusUnitData> unitData, 
            IList<JsonPlantStatusWaterHeaterData> waterHeaterData)
        {
            var topStack = new StackLayout();
            topStack.Margin = new Thickness(0,30,0,40);

            if (Tablet())
            {
                topStack.Margin = new Thickness(0,45,0,30);
            }

            topDataView = new PlantTopDataView(GetTerm("pfr"));
            if (Phone())
            {
                topDataView.Margin = new Thickness(0,20,0,20);
            }

            topStack.Children.Add(topDataView);

            // ul is counted without a null check, while spl may be null and is checked.
            int unitDataTotal = unitData.Count;

            if (waterHeaterData != null)
            {
                unitDataTotal += waterHeaterData.Count;
            }

            //If we have more than 8 units, use a 2-row layout
            var twoRow = (unitDataTotal > 8);

            //The denominator for the width values, later on
            int unitDivisor = 9;

            //The spacing value between units in the row.
            int spacing = 7;

            //The margin for the unit container
            int unitMargin = 0;

            //Set the spacing, margins, and denominator based on the total number
            //of units
            if (unitDataTotal <= 3)
            {
                //Check to see if we're on a phone or tablet first.
                if (Tablet())
                {
                    // Fewer units get a smaller divisor, so each unit is wider, and they also get
                    // more spacing and margin. With 3 or fewer units a tablet divides by 5 and a
                    // phone by 4. From 4 to 7 units the divisor is one more than the count.
                    unitDivisor = 5;
                }
                else
                {
                    unitDivisor = 4;
                }

                spacing = 20;
                unitMargin = 20;
            }
            else if (unitDataTotal == 4)
            {
                unitDivisor = 5;
                spacing = 16;
                unitMargin = 20;
            }
            else if (unitDataTotal == 5)
            {
                unitDivisor = 6;
                spacing = 12;
                unitMargin = 40;
            }
            else if (unitDataTotal == 6)
            {
                unitDivisor = 7;
                spacing = 10;
                unitMargin = 55;
            }
            else if (unitDataTotal == 7)
            {
                unitDivisor = 8;
                spacing = 6;
                unitMargin = 65;
            }
            else if (unitDataTotal == 8)
            {
                // Eight units keep divisor 9 and spacing 7 and only raise the margin. Above eight
                // the margin stays 0 and the two-row layout takes over.
                unitMargin = 75;
            }

            //Divide the spacing between units by two
            //if it's on a phone
            if (Phone())
            {
                // This is integer division, so spacing 7 becomes 3 on a phone and 20 becomes 10.
                spacing /= 2;
            }

            //Create the main unit container
            var unitContainer = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = spacing
            };

            //If we're using a 2 row layout, create a second unit container to go with it.
            StackLayout unitContainer2 = null;
            // In two-row mode both rows are wrapped in twoRowContainer. That container is what
            // joins the top stack and what the size handler later resizes.
            if (twoRow)
            {
                unitContainer2 = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = spacing
                };

                twoRowContainer = new StackLayout()
                {
                    Margin = 0,
                    Spacing = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        unitContainer,
                        unitContainer2

                    }
                };

                topStack.Children.Add(twoRowContainer);
            }
            else
            {
                topStack.Children.Add(unitContainer);
            }

            //Update the UI for tablet
            if (Tablet())
            {
                // unitMargin applies only on tablets, as a top margin on each row; phones ignore
                // it.
                Thickness tabletUnitContainerMargin = new Thickness(0, unitMargin, 20, 0);
                unitContainer.Margin = tabletUnitContainerMargin;

                if (unitContainer2 != null)
                {
                    unitContainer2.Margin = tabletUnitContainerMargin;
                }
            }

            // Counts units placed so far across both loops and drives both the row split and the
            // water heater cap.
            int unitsAddedCount = 0;

            foreach (var unit in unitData)
            {
                // 306 is only a starting width that OnUnitStackSizeChanged replaces once the real
                // size is known. The fourth argument, im, fills the isManager parameter, which
                // gives the unit a green id badge.
                var unitView = new PlantUnitView(
                    unit.id,
                    306,
                    unitDivisor,
                    unit.im
                );

                unitViews.Add(unitView);

                double unitCountHalf = unitDataTotal / 2.0;

                // A unit goes to the second row once the number placed reaches half the total.
                // With 11 units the half is 5.5, so units 0 to 5 fill the first row and 6 to 10
                // the second; with 10 units each row gets five.
                if (twoRow && unitsAddedCount >= unitCountHalf)
                {
                    unitContainer2.Children.Add(unitView);
                }
                else
                {
                    unitContainer.Children.Add(unitView);
                }

                var gr = new TapGestureRecognizer();
                gr.Tapped += OnUnitViewPressed;
                unitView.GestureRecognizers.Add(gr);

                unitsAddedCount++;
            }

            if (waterHeaterData != null)
            {
                foreach (var unit in waterHeaterData)
                {
                    // Water heaters stop being added once 16 units are placed. unitDataTotal still
                    // counts the skipped ones, so the row split and layout choice use the uncapped
                    // total.
                    if (unitsAddedCount == 16) break;

                    var unitView = new PlantUnitView(
                        unit.id,
                        306,
                        unitDivisor,
                        isHotWaterHeater: true
                    );

                    unitViews.Add(unitView);

                    double unitCountHalf = unitDataTotal / 2.0;

                    if (twoRow && unitsAddedCount >= unitCountHalf)
                    {
                        unitContainer2.Children.Add(unitView);
                    }
                    else
                    {
                        unitContainer.Children.Add(unitView);
                    }

                    var gr = new TapGestureRecognizer();
                    gr.Tapped += OnUnitViewPressed;
                    unitView.GestureRecognizers.Add(gr);

                    unitsAddedCount++;
                }
            }

            // On tablets the fire rate block and the units share one horizontal row, which is why
            // OnUnitStackSizeChanged gives the units only part of the width.
            if (Tablet())
            {
                topStack.Orientation = StackOrientation.Horizontal;
                topStack.Padding = new Thickness(0);

                topDataView.Margin = new Thickness(30, 0, 0, 0);
                topDataView.HorizontalOptions = LayoutOptions.CenterAndExpand;
                topDataView.VerticalOptions = LayoutOptions.CenterAndExpand;
                unitContainer.HorizontalOptions = LayoutOptions.CenterAndExpand;
                unitContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
            }

            var image = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-2, 0, 0, 0),
                Aspect = Aspect.Fill
            };

            // Chooses "background_plant_status.png" or "background_plant_status_two_row.png" to
            // match the row count.
            var imageSource = "background_plant_status";
            if (twoRow)
            {
                imageSource += "_two_row";
            }
            imageSource += ".png";
            image.Source = imageSource;

            var stripe = new Image
            {
                Source = "background_plant_status_stripe.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0,0,0,-1)
            };

            // A single-cell grid overlays the background, the stripe and the content in the order
            // they are added, so the top stack is drawn above both images.
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0.25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });

            grid.Children.Add(image, 0, 0);
            grid.Children.Add(stripe, 0, 0);
            grid.Children.Add(topStack, 0, 0);

            // Subscribed after every unit view exists, so the first size notification resizes all
            // of them.
            topStack.SizeChanged += OnUnitStackSizeChanged;

            return grid;
        }

        /// <summary>
        /// The history button sits between two dividers and is pushed toward the bottom by
        /// EndAndExpand.
        /// </summary>
        StackLayout BottomNav()
        {
            var historyButton = ButtonFactory.IconNavigationButton(GetTerm("ph"), "icon_plant_history");
            var gr = new TapGestureRecognizer();
            gr.Tapped += OnPlantHistoryButtonPressed;
            historyButton.GestureRecognizers.Add(gr);

            var bottomStack = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 45),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    CellFactory.CellDivider(false),
                    historyButton,
                    CellFactory.CellDivider(false)
                }
            };

            return bottomStack;
        }

        #endregion

        #region User Interaction

        void OnPlantHistoryButtonPressed(object sender, EventArgs args)
        {
            var historyPage = new PlantEventHistoryPage();
            Navigation.PushAsync(historyPage);
        }

        /// <summary>
        /// Only a PlantUnitView sender is handled. Water heaters open PlantSmartPlateStatusPage and
        /// boilers open PlantUnitStatusPage, both shown modally through RootPage with a close
        /// button. The history page, by contrast, is pushed on the navigation stack.
        /// </summary>
        void OnUnitViewPressed(object sender, EventArgs args)
        {
            var unitView = sender as PlantUnitView;
            if (unitView != null)
            {
                var id = unitView.unitID;

                if (unitView.isHotWaterHeater)
                {
                    var unitStatusPage = new PlantSmartPlateStatusPage(id);
                    unitStatusPage.AddCloseButtonToolbarItem();
                    SelteTec.UI.RootPage.Instance.DisplayModalPage(unitStatusPage);
                }
                else
                {
                    var unitStatusPage = new PlantUnitStatusPage(id);
                    unitStatusPage.AddCloseButtonToolbarItem();
                    SelteTec.UI.RootPage.Instance.DisplayModalPage(unitStatusPage);
                }
            }
        }

        #endregion
    }
}
