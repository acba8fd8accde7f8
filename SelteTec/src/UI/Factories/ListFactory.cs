/*
 * Builds Xamarin.Forms list layouts for navigation links, key/value data, ignition sequences,
 * radio selections, and JSON-driven control and view lists. Each static method creates a
 * container, fills it with rows from CellFactory, LabelFactory, ImageFactory or ViewFactory, and
 * returns it. Most methods return a white vertical StackLayout with zero spacing. The class keeps
 * no state, and its constructor does nothing. The JSON overload of DataList turns its items into a
 * dictionary and hands that to the dictionary overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.Styles;
using SelteTec.Structs;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Effects;
using SelteTec.UI.Factories.Cells;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace SelteTec.UI.Factories
{
    public class ListFactory
    {
        public ListFactory()
        {
        }

        /// <summary>
        /// Each NavLink is copied into a ListViewNavLink, and the row template binds to its
        /// properties by name. A deactivated link stays visible, but its row is faded and disabled,
        /// so only active rows can be selected.
        /// </summary>
        public static StackLayout NavigationList(List<NavLink> navLinks, EventHandler<SelectedItemChangedEventArgs> handler)
        {
            var navLinkList = new List<ListViewNavLink>();
            foreach (var navLink in navLinks)
            {
                var newNavLink = new ListViewNavLink
                {
                    Title = navLink.Title,
                    LinkType = navLink.LinkType,
                    PageClass = navLink.PageClass,
                    DynamicPageID = navLink.DynamicPageID,
                    DeviceItemID = navLink.DeviceItemID,
                    OpenModally = navLink.OpenModally,
                    Activated = true,
                    Opacity = 1
                };

                // Overrides the defaults set in the initializer, which are Activated true and
                // Opacity 1.
                if (navLink.Deactivate)
                {
                    newNavLink.Activated = false;
                    newNavLink.Opacity = 0.25;
                }

                navLinkList.Add(newNavLink);
            }

            var listView = new CustomListView
            {
                ItemsSource = navLinkList,
                ItemTemplate = (new DataTemplate(() =>
                {
                    // The label starts empty. Its text and opacity come from the bound item's
                    // Title and Opacity properties.
                    var lblLinkText = LabelFactory.NavigationLabel("");
                    lblLinkText.SetBinding(Label.TextProperty, "Title");
                    lblLinkText.SetBinding(Label.OpacityProperty, "Opacity");
                    var imgChevron = ImageFactory.NavigationChevron();
                    // Label.OpacityProperty is the static property inherited from VisualElement,
                    // so this binding fades the chevron image along with the label.
                    imgChevron.SetBinding(Label.OpacityProperty, "Opacity");
                    var viewCell = new ViewCell
                    {
                        View = new StackLayout
                        {
                            Padding = new Thickness(25, 0, 14, 0),
                            Orientation = StackOrientation.Horizontal,
                            MinimumHeightRequest = 60,
                            Children =
                            {
                                lblLinkText,
                                imgChevron
                            }
                        }
                    };
                    // Binding IsEnabled to Activated is what stops deactivated rows from being
                    // selected.
                    viewCell.SetBinding(Cell.IsEnabledProperty, "Activated");
                    return viewCell;
                })),
                SeparatorColor = Colors.cellDivider,
                RowHeight = 60
            };

            // Disable List View Scroll on iOS
            if (Device.RuntimePlatform == Device.iOS)
            {
                listView.Effects.Add(new ListViewNoScrolling());
            }
            
            // The caller's handler is attached directly, so it receives every ItemSelected event
            // from this list.
            listView.ItemSelected += handler;

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0
            };
            layout.Children.Add(listView);
            return layout;
        }

        /// <summary>
        /// Like the dictionary DataList, but it passes true to DataCell and is pinned to the bottom
        /// with 20 above and 50 below. A divider comes before the first cell and after each cell,
        /// so n entries give 2n+1 children. An empty dictionary gives a single divider.
        /// </summary>
        public static StackLayout BottomFooterDataList(Dictionary<string, string> items)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0,
                Margin = new Thickness(0, 20, 0, 50),
                VerticalOptions = LayoutOptions.End
            };
            layout.Children.Add(CellFactory.CellDivider(false));
            foreach (var keyValuePairItem in items)
            {
                layout.Children.Add(CellFactory.DataCell(keyValuePairItem.Key, keyValuePairItem.Value, true));
                layout.Children.Add(CellFactory.CellDivider(false));
            }
            return layout;
        }

        /// <summary>
        /// Titles are dictionary keys, so an item whose title repeats an earlier one is skipped,
        /// and a null title is stored as an empty one. A null list throws.
        /// </summary>
        public static StackLayout DataList(IEnumerable<JsonDataListItem> items)
        {
            var titledItems = new Dictionary<string, string>();
            foreach (JsonDataListItem item in items)
            {
                string title = item.t ?? "";
                if (!titledItems.ContainsKey(title))
                    titledItems.Add(title, item.v);
            }
            return DataList(titledItems);
        }

        /// <summary>
        /// Rows follow the dictionary's enumeration order, each row wrapped by dividers. For
        /// example, two entries give divider, cell, divider, cell, divider.
        /// </summary>
        public static StackLayout DataList(Dictionary<string, string> items)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0
            };
            layout.Children.Add(CellFactory.CellDivider(false));
            foreach (var keyValuePairItem in items)
            {
                layout.Children.Add(CellFactory.DataCell(keyValuePairItem.Key, keyValuePairItem.Value, false));
                layout.Children.Add(CellFactory.CellDivider(false));
            }
            return layout;
        }

        /// <summary>
        /// Dividers go only between items, inset 25 on both sides. Three items give three cells and
        /// two dividers, and an empty list gives an empty layout.
        /// </summary>
        public static StackLayout IgnitionSequenceDataList(IList<JsonIgnitionSequenceDataItem> items)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0
            };
            // Becomes true after the first cell is added, so no divider appears above the first
            // row.
            var hasItem = false;
            foreach (var item in items)
            {
                if (hasItem)
                {
                    var divider = CellFactory.CellDivider(false);
                    divider.Margin = new Thickness(25, 0, 25, 0);
                    layout.Children.Add(divider);
                }
                layout.Children.Add(CellFactory.IgnitionSequenceCell(item.t, item.v, item.i));
                hasItem = true;
            }
            return layout;
        }

        /// <summary>
        /// All settings are assigned in the initializer before DrawItems is called, so the drawn
        /// rows use these values.
        /// </summary>
        public static RadioSelectionListView RadioSelectionList(IList<RadioSelectionListItem> items, int selectedItemID, bool isLarge = false, bool isHorizontal = false)
        {
            var layout = new RadioSelectionListView
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0,
                Items = items,
                IsLarge = isLarge,
                IsHorizontal = isHorizontal,
                SelectedItemID = selectedItemID
            };
            // Any change to Items or SelectedItemID after this call is made directly on the
            // returned view.
            layout.DrawItems();

            return layout;
        }

        /// <summary>
        /// Unlike NavigationList, only Title is bound and separators are hidden. Every row gets a
        /// chevron created with both flags false and no binding, so the chevron does not reflect
        /// which item is selected.
        /// </summary>
        public static StackLayout RadioSelectionListNew(IList<RadioSelectionListItem> radioItems, EventHandler<SelectedItemChangedEventArgs> handler = null)
        {
            var listView = new ListView
            {
                ItemsSource = radioItems,
                ItemTemplate = (new DataTemplate(() =>
                {
                    var lblLinkText = LabelFactory.NavigationLabel("");
                    lblLinkText.SetBinding(Label.TextProperty, "Title");
                    var imgChevron = ImageFactory.RadioSelectionChevron(false, false);
                    var viewCell = new ViewCell
                    {
                        View = new StackLayout
                        {
                            Padding = new Thickness(25, 0, 20, 0),
                            Orientation = StackOrientation.Horizontal,
                            MinimumHeightRequest = 60,
                            Children =
                            {
                                lblLinkText,
                                imgChevron
                            }
                        }
                    };
                    return viewCell;
                })),
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 60
            };

            // Disable List View Scroll on iOS
            if (Device.RuntimePlatform == Device.iOS)
            {
                listView.Effects.Add(new ListViewNoScrolling());
            }

            // The handler defaults to null, and adding a null delegate to an event leaves it
            // unchanged, so no handler is attached.
            listView.ItemSelected += handler;

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Colors.white,
                Spacing = 0
            };
            layout.Children.Add(listView);
            return layout;
        }

        /// <summary>
        /// Each JSON object becomes a dynamic cell. A group cell is followed by a bottom spacer,
        /// and any other cell by a divider. A leading divider always starts the list.
        /// </summary>
        public static StackLayout ControlList(IList<JObject> controlItems)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 0
            };
            layout.Children.Add(CellFactory.CellDivider(false));
            // Tracks whether the last cell added was a group, so the final spacer is added only if
            // the list did not already end with one. For example, [group, plain] gives divider,
            // group, spacer, plain, divider, spacer. An empty list gives divider, spacer.
            var hasGroup = false;
            foreach (var controlItem in controlItems)
            { 
                var cell = CellFactory.GetDynamicControlListItemWithJson(controlItem);
                layout.Children.Add(cell);
                // This is an exact type comparison, so a subclass of DynamicCellGroupCell is
                // treated as an ordinary cell and gets a divider.
                if (cell.GetType() == typeof(DynamicCellGroupCell))
                {
                    layout.Children.Add(CellFactory.BottomSpacer());
                    hasGroup = true;
                }
                else
                {
                    layout.Children.Add(CellFactory.CellDivider(false));
                    hasGroup = false;
                }
            }
            if (!hasGroup)
            {
                layout.Children.Add(CellFactory.BottomSpacer());
            }
            return layout;
        }

        /// <summary>
        /// The layout is centered vertically with a top margin of 30 unless the page JSON asks
        /// otherwise. A null json argument throws when va is read.
        /// </summary>
        public static StackLayout ViewList(IList<JObject> viewItems, JsonViewListPage json)
        {
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                Margin = new Thickness(0, 30, 0, 0)
            };
            // The null check comes first because ToLower would throw on null. Any casing of "t"
            // moves the list to the top.
            if (json.va != null && json.va.ToLower().Equals("t"))
            {
                layout.VerticalOptions = LayoutOptions.StartAndExpand;
            }
            // Spacing is already 0, so skipping 0 changes nothing. Any other value, including a
            // negative one, replaces it.
            if (json.vs != 0)
            {
                layout.Spacing = json.vs;
            }
            foreach (var viewItem in viewItems)
            { 
                // View items are added in list order, with no dividers between them.
                var viewItemLayout = ViewFactory.GetDynamicViewListItemWithJson(viewItem);                
                layout.Children.Add(viewItemLayout);
            }
            return layout;
        }
    }
}
