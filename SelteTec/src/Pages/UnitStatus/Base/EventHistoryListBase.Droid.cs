/*
 * Shows an event history as a list that is filled in chunks and then extended with live events.
 * When the page JSON arrives, a ListView is bound to an observable collection of records, and
 * history is requested 20 records at a time. Each response is appended; a full chunk triggers
 * another request, while a short one marks the history as complete. Live events are requested when
 * the page reappears after that point, and they are inserted at the top. The isPlantOverviewPage
 * flag, set by subclasses, changes which history is requested and turns off row selection and
 * navigation.
 */
using System;
using SelteTec.Pages;
using Newtonsoft.Json;
using SelteTec.Data.JsonObjects.UnitStatus;
using Xamarin.Forms;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using SelteTec.Constants;
using Xamarin.Forms.Xaml;
using SelteTec.DRANEDOR.Utils;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using SelteTec.Structs;
using SelteTec.Contracts;

namespace SelteTec.Pages.UnitStatus.Base
{



    public class EventHistoryListBase : BasePage
    {
        /// <summary>
        /// Returned by AddJsonEventRecordsToList when parsing fails; a real record count is never
        /// negative, so callers can tell the two apart.
        /// </summary>
        const int EVENT_PARSE_ERROR_CODE = -1;
        /// <summary>
        /// A response with at least this many records is taken to mean more history remains, and
        /// fewer ends the paging.
        /// </summary>
        const int EVENT_LIST_CHUNK = 20;
        /// <summary>
        /// In seconds; it is multiplied by 1000 for Task.Delay, so 10 gives 10000 ms.
        /// </summary>
        const int LIVE_EVENT_REFRSH_RATE = 10;

        protected bool isPlantOverviewPage = false;
        /// <summary>
        /// Becomes true only once a short history chunk arrives; until then OnAppearing does not
        /// ask for live events.
        /// </summary>
        bool receivedAllHistoricalEvents;

        /// <summary>
        /// Bound as the ListView's ItemsSource, so adds and inserts show up in the list without
        /// rebuilding it.
        /// </summary>
        ObservableCollection<UnitEventRecord> eventRecordList;

        ListView listView;

        public EventHistoryListBase(string pageName) : base(pageName)
        {
            eventRecordList = new ObservableCollection<UnitEventRecord>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // listView stays null until the page JSON arrives, and live events are only fetched
            // after history paging has finished.
            if (listView != null && receivedAllHistoricalEvents)
                CallJsonGetLiveEvents();
        }

        /**
         * Description: This callback is where the Event History Page is being initialized.
         * Here you want to setup all the display data for the page, from the jsonString
         * */
        protected override void OnJsonStringRecieved(string jsonString)
        {
            var jsonData = JsonConvert.DeserializeObject<JsonUnitEventHistoryPage>(jsonString);
            ConfigureWithBaseJson(jsonData);

            // The row height of 60 matches the HeightRequest used in EventRecordCell.
            listView = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(EventRecordCell)),
                ItemsSource = eventRecordList,
                RowHeight = 60,
                SeparatorColor = Colors.cellDivider
            };

            listView.ItemSelected += OnEventRowSelected;

            Content = listView;

            // Reset before paging starts so that OnAppearing will not request live events while
            // history chunks are still arriving.
            receivedAllHistoricalEvents = false;
            CallJsonGetEventHistory(true);

        }

        async void CallJsonGetEventHistory(bool isFirstCall = false)
        {
            // Waits 200 ms before each request. The first call passes isFirstCall so it goes out
            // even when isOnStage is false, while later chunks stop once the page is off stage.
            await System.Threading.Tasks.Task.Delay(200);

            if (isOnStage | isFirstCall)
            {
                user.GetJsonUnitEventHistory(this, EVENT_LIST_CHUNK, isPlantOverviewPage);
            }
        }

        protected override void OnJsonUnitEventHistoryStringReceived(string jsonString)
        {
            var eventCount = AddJsonEventRecordsToList(jsonString);

            if (eventCount == EVENT_PARSE_ERROR_CODE)
                return;

            // Example: if 20 records come back, another chunk is requested; if 7 come back, paging
            // ends here.
            if (eventCount >= EVENT_LIST_CHUNK)
                CallJsonGetEventHistory();
            else
            {
                //Got them all
                receivedInitialData = true;
                receivedAllHistoricalEvents = true;

                StartLiveEventTimer();
            }
        }

        async void StartLiveEventTimer()
        {
            await System.Threading.Tasks.Task.Delay(LIVE_EVENT_REFRSH_RATE * 1000);
        }

        void CallJsonGetLiveEvents()
        {
            user.GetJsonLiveUnitEvents(this, isPlantOverviewPage);
        }

        protected override void OnJsonLiveUnitEventsStringReceived(string jsonString)
        {
            // Live records go to the top of the list. On a parse failure the error has already
            // been shown and the timer is not started again.
            if (AddJsonEventRecordsToList(jsonString, true) == EVENT_PARSE_ERROR_CODE)
                return;

           StartLiveEventTimer();
        }

        /**
         * Purpose: Add records to the list. Return number of records parsed
         */
        int AddJsonEventRecordsToList(string jsonString, bool addToTopOfList = false)
        {
            JsonUnitEventList jsonEventList = null;

            // Any exception from deserializing is caught: the raw string goes to
            // DisplayJsonParseError and -1 is returned without touching the list.
            try
            {
                jsonEventList = JsonConvert.DeserializeObject<JsonUnitEventList>(jsonString);
            }
            catch
            {
                DisplayJsonParseError(jsonString);
                return EVENT_PARSE_ERROR_CODE;
            }

            // Plant overview rows are shown disabled through the cell's IsEnabled binding to
            // SelectionEnabled.
            bool selectionEnabled = true;

            if (isPlantOverviewPage)
                selectionEnabled = false;

            // Copied into a new list so it can be reversed without changing the parsed object.
            var list = new List<JsonUnitEventRecord>(jsonEventList.el);

            // Reversing and then inserting each record at index 0 keeps the server order at the
            // top. For example, [A,B,C] is reversed to [C,B,A], and inserting those one by one
            // gives [A,B,C] above the older rows.
            if (addToTopOfList)
                list.Reverse();


            foreach (var event_record in list)
            {
                var eventRecord = new UnitEventRecord
                {
                    EventID = event_record.id,
                    UnitID = event_record.uid,
                    Title = event_record.v,
                    IconImageName = ImageFactory.EventHexIconImagNameWithColor(event_record.c),
                    DateString = event_record.d,
                    TimeString = event_record.t,
                    SelectionEnabled = selectionEnabled
                };

                // A unit ID of 0 or less leaves UnitIDLabelIsVisible at its default.
                if (event_record.uid > 0)
                {
                    eventRecord.UnitIDLabelIsVisible = true;
                }

                if (addToTopOfList)
                {
                    eventRecordList.Insert(0, eventRecord);
                }
                else
                {
                    eventRecordList.Add(eventRecord);
                }
            }

            // This is the count of parsed records, which the history paging compares with
            // EVENT_LIST_CHUNK.
            return list.Count;
        }

        void OnEventRowSelected(object sender, SelectedItemChangedEventArgs args)
        {

            // Clearing SelectedItem below raises ItemSelected again with a null item, and this
            // guard ends that second call.
            if (listView.SelectedItem == null)
                return;

            var selectedItem = listView.SelectedItem;

            // Deselecting happens before the plant overview check, so a row never stays
            // highlighted even when no navigation follows.
            listView.SelectedItem = null; //This deselects list item

            if (isPlantOverviewPage)
                return;

            UnitEventRecord eventRecord = (UnitEventRecord)selectedItem;

            var page = new DynamicPage() { deviceItemID = eventRecord.EventID.ToString() };

            // Details open as a DynamicPage with ID us_121. For a test unit the event ID is
            // appended, so EventID 42 gives us_121_42.
            var ID = "us_121";
            if (user.currentUnit.unitType == UnitType.TestUnit)
                ID += "_" + eventRecord.EventID;
            
            page.SetPageID(ID);

            Navigation.PushAsync(page);
        }

        /// <summary>
        /// Stacks one EventRow per record, in the given order.
        /// </summary>
        StackLayout MainStack(System.Collections.Generic.IList<JsonUnitEventRecord> eventItems)
        {
            var root = new StackLayout();

            foreach (JsonUnitEventRecord eventData in eventItems)
            {
                root.Children.Add(EventRow(eventData));
            }

            return root;
        }

        /// <summary>
        /// Builds one horizontal row of icon, title, date and time for a record, padded 25 on each
        /// side and 60 high like the list rows.
        /// </summary>
        StackLayout EventRow(JsonUnitEventRecord eventData)
        {
            var root = new StackLayout { Orientation = StackOrientation.Horizontal };

            root.Children.Add(ImageFactory.EventHexIcoWithColor(eventData.c));
            root.Children.Add(LabelFactory.EventTitleLabel(eventData.v));
            root.Children.Add(LabelFactory.EventDateTimeLabel(eventData.d, true));
            root.Children.Add(LabelFactory.EventDateTimeLabel(eventData.t, false));

            root.Padding = new Thickness(25, 0, 25, 0);
            root.HeightRequest = 60;

            return root;
        }

        /// <summary>
        /// Maps 1, 2 and 3 to Normal, Warning and Fault; any other value, such as 0 or 4, gives
        /// Neutral.
        /// </summary>
        public static UnitEventRecordType EventRecordTypeWithInt(int i)
        {
            if (i == 1)
                return UnitEventRecordType.Normal;

            if (i == 2)
                return UnitEventRecordType.Warning;

            if (i == 3)
                return UnitEventRecordType.Fault;

            return UnitEventRecordType.Neutral;
        }
    }

    /// <summary>
    /// List cell template whose views take their values from UnitEventRecord properties by binding;
    /// the "xx" texts are placeholders that the bindings replace.
    /// </summary>
    public class EventRecordCell : ViewCell
    {
        public EventRecordCell()
        {

            var root = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(20, 0, 20, 0), HeightRequest = 60, Spacing = 0 };

            // Binding IsEnabled to SelectionEnabled makes plant overview rows unselectable.
            this.SetBinding(IsEnabledProperty, "SelectionEnabled");

            var icon = ImageFactory.EventHexIcon(1);
            icon.HorizontalOptions = LayoutOptions.Start;
            icon.SetBinding(Image.SourceProperty, "IconImageName");

            var title = LabelFactory.GetLabel("xx", 15, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            title.HorizontalTextAlignment = TextAlignment.Start;
            title.HorizontalOptions = LayoutOptions.StartAndExpand;
            title.SetBinding(Label.TextProperty, "Title");

            var unitIDAndDateBuffer = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Colors.green };

			var unitIDLabel = LabelFactory.GetLabel("xx", 15, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            unitIDLabel.Margin = new Thickness(10, 0, 0, 0);
			unitIDLabel.WidthRequest = 55;
			unitIDLabel.MinimumWidthRequest = 55;
			unitIDLabel.HorizontalTextAlignment = TextAlignment.Center;
			unitIDLabel.HorizontalOptions = LayoutOptions.End;
			// This label shows the record's DateString, and the next one shows TimeString.
			unitIDLabel.SetBinding(Label.TextProperty, "DateString");

			var date = LabelFactory.EventDateTimeLabel("xxx", false);
            date.WidthRequest = 72;
            date.MinimumWidthRequest = 72;
            date.HorizontalTextAlignment = TextAlignment.End;
            date.HorizontalOptions = LayoutOptions.End;
            date.SetBinding(Label.TextProperty, "TimeString");

            // Tablets get wider date and time columns: 75 and 90 instead of 55 and 72.
            if (Device.Idiom == TargetIdiom.Tablet){
				unitIDLabel.WidthRequest = 75;
				unitIDLabel.MinimumWidthRequest = 75;
				date.WidthRequest = 90;
				date.MinimumWidthRequest = 90;
			}

			root.Children.Add(icon);
			root.Children.Add(title);
			root.Children.Add(unitIDLabel);
            root.Children.Add(date);
			
            View = root;
        }
    }
}
