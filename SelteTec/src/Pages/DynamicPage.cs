using System;
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.Data;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Pages.EZSetup;
using SelteTec.Pages.EZSetup.Dynamic;
using SelteTec.Pages.UnitStatus;
using SelteTec.Structs;
using SelteTec.Styles;
using SelteTec.UI;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.RadioSelection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace SelteTec.Pages
{
    /// <summary>
    /// Builds its whole screen from the page JSON, choosing a layout by the "k" kind field.
    /// </summary>
    public class DynamicPage : BasePage
    {
        public DynamicPage() : base("Dynamic Page")
        {
            
        }

        /// <summary>
        /// The string is parsed twice: first as the base page to read "k", then again as the
        /// specific page type by the matching Create method.
        /// </summary>
        protected override void OnJsonStringRecieved(string jsonString)
        {

			// A malformed string throws here, since nothing in this method catches it.
			JsonBasePage basePageJson = JsonConvert.DeserializeObject<JsonBasePage>(jsonString);
            

            // Do this common configuring for all pages, regardless of their subtype (navigation, message, view)
            ConfigureWithBaseJson(basePageJson);




            // SHOW NAVIGATION LIST 

            if (basePageJson.k == "navigation")
                CreateNavigationPage(jsonString);

            // SHOW VIEW LIST WITH CONTROL JSONS
            else if (basePageJson.k == "view_list")
                CreateViewListPage(jsonString);

            // SHOW CONTROL LIST 
            else if (basePageJson.k == "control_list")
                CreateControlListPage(jsonString);

			// SHOW DATA LIST 
			else if (basePageJson.k == "data_list")
                CreateDataListPage(jsonString);

			// SHOW RADIO SELECTION 
			else if (basePageJson.k == "radio_selection")
                CreateRadioSelectionListPage(jsonString);

			// INSTRUCTIONS MESSAGE
			else if (basePageJson.k == "instructions_message")
                CreateInstructionsMessagePage(jsonString);

			// SUCCESS MESSAGE
			else if (basePageJson.k == "success_message")
				CreateSuccessMessagePage(jsonString);
            

			// ERROR MESSAGE
			else if (basePageJson.k == "error_message")
				CreateErrorMessagePage(jsonString);

			// HELP MESSAGE
			else if (basePageJson.k == "help_message")
				CreateHelpMessagePage(jsonString);

            // ACTIVITY MESSAGE
            else if (basePageJson.k == "activity_message")
                CreateActivityMessagePage(jsonString);

            // PLAIN MESSAGE
            else if (basePageJson.k == "plain_message")
                CreatePlainMessagePage(jsonString);

            // PASSCODE ENTRY PAGE
            else if (basePageJson.k == "passcode_entry")
                CreatePasscodeEntryPage(jsonString);

            


			else
                Trace("Not sure what page this is: " + basePageJson.k);
        }

        // NAVIGATION
        private void CreateNavigationPage(string jsonString)
        {
            // Assumes "ng" and each group's "l" are present; a missing list throws in the foreach.
            JsonNavigationPage instance = JsonConvert.DeserializeObject<JsonNavigationPage>(jsonString);



            List<NavLink> tempList = new List<NavLink>();
            foreach (JsonNavGroup group in instance.ng)
            {
                foreach (JsonNavItem item in group.l)
                {
                    NavLink oneNavigationLinkItem = new NavLink();
                    oneNavigationLinkItem.Title = item.t ?? "";
                    // Every link built here opens a dynamic page, so the selection handler only
                    // looks at DynamicPageID.
                    oneNavigationLinkItem.LinkType = NavLinkType.Dynamic; // all links here are dynamic pages
                    // Null titles and page IDs become empty strings so the list and the "pc_0"
                    // check in the handler never see null.
                    oneNavigationLinkItem.DynamicPageID = item.pid ?? "";
                    oneNavigationLinkItem.Deactivate = item.d;
                    oneNavigationLinkItem.OpenModally = item.pidim;

                    // DeviceItemID stays unset when "did" is absent, which later keeps
                    // GetPageInstanceWithID on the plain page-ID path.
                    if(item.did != null)
                        oneNavigationLinkItem.DeviceItemID = item.did ?? "";

					tempList.Add(oneNavigationLinkItem);

                }
            }

            StackLayout tabletNavigationView = ListFactory.NavigationList(tempList, OnNavigationItemSelected); 

			Content = GetMainScrollViewWithJson(instance, tabletNavigationView);
		}




        


        /// <summary>
        /// Opens the page for the chosen link, either pushed on the navigation stack or shown
        /// modally.
        /// </summary>
        private void OnNavigationItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            ListView control = sender as ListView;

            // Clearing SelectedItem below fires this handler again with null, so that second call
            // must return early.
            if (control.SelectedItem == null)
            {
                return;
            }



            // Our Nav List actually holds ListViewNavLinks, not NavLinks, as there are some extra fieds for images
            ListViewNavLink item = (ListViewNavLink)control.SelectedItem;


            // deselect our selection so we can go back to our settings page and reselect it
            control.SelectedItem = null; 



            // "pc_0" is not a real page ID; it opens the passcode dialog instead of a page.
            if (item.DynamicPageID.Equals("pc_0"))
            {
                // "pc_0" is to pop open the Passcode Entry Dailog
                ShowPasscodeModal();
            }
            else
            {
                // The device item ID is applied after the page is built; the factory's own
                // deviceItemID argument is left at its default here.
                BasePage nextPage = TemplatedPageFactory.GetPageInstanceWithID(item.DynamicPageID);

                if (item.DeviceItemID != null)
                    nextPage.SetDeviceItemID(item.DeviceItemID);

				// Chosen per link from "pidim" in the navigation JSON.
				if (item.OpenModally)
					RootPage.Instance.DisplayModalPage(nextPage);
				else
					Navigation.PushAsync(nextPage);
            }
        }
			




        // CONTROL LIST
        private void CreateControlListPage(string jsonString)
        {
     
			// Assumes "cl" is present; a missing list throws in the foreach.
			JsonControlListPage instance = JsonConvert.DeserializeObject<JsonControlListPage>(jsonString);

            // Fetch the var for the "cl" dictionary in the Json
            List<JObject> jsonControlList = new List<JObject>();
			
            // Each entry stays a raw JObject because controls of different shapes share the one
            // list, and the factory decides how to read each one.
            foreach (JObject item in instance.cl)
			{
                jsonControlList.Add(item);
			}

            // Set up the hardware control list
            var theList = ListFactory.ControlList(jsonControlList);



			// Add it to the Parent scroll view, grab the kpv object (if any), 
			// add it to our Page Heading View (if it exists), and create the page
			Content = GetMainScrollViewWithJson(instance, theList);
		}




        // VIEW LIST
        private void CreateViewListPage(string jsonString)
        {
			// A missing "vl" shows a placeholder instead of failing.
			JsonViewListPage instance = JsonConvert.DeserializeObject<JsonViewListPage>(jsonString);

			// Fetch the var for the "vl" list in the Json
			List<JObject> vlist = new List<JObject>();

            // We declared our "vl" as JObject so we can store different JSON views
            // the foreach returns an updated JObject (watch for JSON parsing errors here)
            if (instance.vl != null)
            {
                foreach (JObject item in instance.vl)
                {
                    vlist.Add(item);
                }
                
                // Set up the hardware control list
                var theViewList = ListFactory.ViewList(vlist, instance);

                // Add it to the Parent scroll view, grab the kpv object (if any), 
                // add it to our Page Heading View (if it exists), and create the page
                Content = GetMainScrollViewWithJson(instance, theViewList);
            }
            else
            {
                Content = TestPlaceholder($"No View List ('vl') set in JSON for this View List Page.");
            }
		}



        // DATA LIST
        private void CreateDataListPage(string jsonString)
		{
            // A missing "l" reports a format error and leaves the page content unchanged.
            JsonDataListPage instance = JsonConvert.DeserializeObject<JsonDataListPage>(jsonString);

			// Add in our dictionary entries: Title: Value Pair
			if(instance.l == null)
			{
                OnJsonFormatError("No 'l' object was found for 'data_list': \n" + jsonString);
                return;
			}



			StackLayout listView = ListFactory.DataList(instance.l);


            // Add it to the Parent scroll view, grab the kpv object (if any), 
            // add it to our Page Heading View (if it exists), and create the page
            Content = GetMainScrollViewWithJson(instance, listView);
		}



		// Radio Selection
		private void CreateRadioSelectionListPage(string jsonString)
		{
			// "sid" is the ID of the item already selected; -1 means nothing is chosen yet.
			JsonRadioSelectionPage instance = JsonConvert.DeserializeObject<JsonRadioSelectionPage>(jsonString);

            List<RadioSelectionListItem> radioSelectionItems = new List<RadioSelectionListItem>();



			// Add in our list items: T, ID, and Disabled status
			if (instance.l == null)
			{
                OnJsonFormatError("No 'l' object was found for 'radio_selection': \n" + jsonString);
                return;
			}
			else
			{
                foreach (JsonRadioSelectionItem item in instance.l)
                {
					RadioSelectionListItem rsItem = new RadioSelectionListItem();
                    rsItem.Title = item.t;
                    rsItem.ID = item.id;
                    rsItem.Disabled = item.d;
                    

                    radioSelectionItems.Add(rsItem);
                }
			}



            // The control ID is stored on the list so the selection handler can send the command
            // without the JSON.
            RadioSelectionListView theList = ListFactory.RadioSelectionList(radioSelectionItems, instance.sid, false, false);

            theList.ControlID = instance.cid;
            theList.ItemSelected += OnRadioItemSelected;

			// Center it, IF it's alone on the page
			theList.VerticalOptions = LayoutOptions.StartAndExpand;


            // Add it to the Parent scroll view, grab the kpv object (if any), 
            // add it to our Page Heading View (if it exists), and create the page
            Content = GetMainScrollViewWithJson(instance, theList);


            // disable the bottom button if we don't have a key selected already (when first setting, the key may 
            // already be set, so there won't be any selection)
            if (bottomButton != null && bottomButton.buttonMode == AEBottomButtonMode.NextButton && instance.sid == -1)
            {
                // On a Next-button page the user cannot move on until an item is picked;
                // OnRadioItemSelected shows the button again.
                bottomButton.IsVisible = false;
            }


		}
		/// <summary>
		/// Each pick is sent to the controller right away, not saved for a later submit.
		/// </summary>
		private void OnRadioItemSelected(object sender, EventArgs args)
        {
            RadioSelectionListView control = sender as RadioSelectionListView;

            int selectedItemID = control.SelectedItemID;
            string controlID = control.ControlID;


			// Send the rs command
			user.SendJsonControlCommand(controlID, selectedItemID);


			// enable the bottom button if we now do have a key selected
			if (bottomButton != null && bottomButton.buttonMode == AEBottomButtonMode.NextButton)
			{
				bottomButton.IsVisible = true;
			}
        }



        // MESSAGE CARD
        private void CreateInstructionsMessagePage(string jsonString)
        {
			// Assumes "mc" is present; the same holds for every message page below.
			JsonMessagePage instance = JsonConvert.DeserializeObject<JsonMessagePage>(jsonString);


            StackLayout messageContentStack = MessagePageTitleAndMessageStack(
                ImageFactory.WarningMessageIcon(), instance.mc.t, instance.mc.m);


			// Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
			Content = GetMainScrollViewWithJson(instance, messageContentStack);
        }


		// MESSAGE CARD
		private void CreateSuccessMessagePage(string jsonString)
		{
            // Success and error pages read the modal message type, unlike the other message kinds.
            JsonMessageModalPage instance = JsonConvert.DeserializeObject<JsonMessageModalPage>(jsonString);


			StackLayout messageContentStack = MessagePageTitleAndMessageStack(
				ImageFactory.SuccessMessageIcon(), instance.mc.t, instance.mc.m);
			

			// Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
			Content = GetMainScrollViewWithJson(instance, messageContentStack);
		}


		private void CreateErrorMessagePage(string jsonString)
		{
            JsonMessageModalPage instance = JsonConvert.DeserializeObject<JsonMessageModalPage>(jsonString);


			StackLayout messageContentStack = MessagePageTitleAndMessageStack(
				ImageFactory.ErrorMessageIcon(), instance.mc.t, instance.mc.m);


			// Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
			Content = GetMainScrollViewWithJson(instance, messageContentStack);
		}

        
        private void CreateHelpMessagePage(string jsonString)
        {
            JsonMessagePage instance = JsonConvert.DeserializeObject<JsonMessagePage>(jsonString);


            StackLayout messageContentStack = MessagePageTitleAndMessageStack(
                ImageFactory.WarningMessageIcon(), instance.mc.t, instance.mc.m);


            // Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
            Content = GetMainScrollViewWithJson(instance, messageContentStack);
        }

        private void CreateActivityMessagePage(string jsonString)
        {
            JsonMessagePage instance = JsonConvert.DeserializeObject<JsonMessagePage>(jsonString);


            StackLayout messageContentStack = MessagePageTitleAndMessageStack(
                ImageFactory.ActivityMessageIcon(), instance.mc.t, instance.mc.m);


            // Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
            Content = GetMainScrollViewWithJson(instance, messageContentStack);
        }

        private void CreatePlainMessagePage(string jsonString)
        {
            JsonMessagePage instance = JsonConvert.DeserializeObject<JsonMessagePage>(jsonString);


            // A plain message has no icon.
            StackLayout messageContentStack = MessagePageTitleAndMessageStack(
                null, instance.mc.t, instance.mc.m);


            // Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
            Content = GetMainScrollViewWithJson(instance, messageContentStack);
        }

		/// <summary>
		/// Shows only a message card with the warning icon; the passcode dialog itself is opened
		/// from the "pc_0" navigation link.
		/// </summary>
		private void CreatePasscodeEntryPage(string jsonString)
		{
            JsonMessagePage instance = JsonConvert.DeserializeObject<JsonMessagePage>(jsonString);


			StackLayout messageContentStack = MessagePageTitleAndMessageStack(
				ImageFactory.WarningMessageIcon(), instance.mc.t, instance.mc.m);


			// Add the new view(s) to the parent scroller, including the "k" JsonBasePage at the top, if needed
			Content = GetMainScrollViewWithJson(instance, messageContentStack);
		}
	}
}
