using System.Collections.Generic;
using System.Diagnostics.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.UnitStatus;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Styles;
using SelteTec.UI.Factories;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace SelteTec.Pages
{
    /// <summary>
    /// Helpers for pages that lay out view-list sections themselves; each builder returns an empty,
    /// zero-height stack when its JSON is null.
    /// </summary>
    public class StaticViewListPage : BasePage
    {
        public StaticViewListPage(string pageName) : base(pageName)
        {
        }


        // Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout DataList(JsonDataListPage json)
        {
            if (json == null)
                return BlankStack();



            // Assumes "l" is present.
            foreach (JsonDataListItem item in json.l)
            {
                Trace("In loop: T " + item.t);
                Trace("In loop: V " + item.v);
            }


            return ListFactory.DataList(json.l);
        }

        // Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout IncDecView(JsonViewListIncDec json)
		{
			if (json == null)
				return BlankStack();

            
			return ViewFactory.DynamicIncDecView(json);
		}


		// Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout OffsetSliderView(JsonViewOffsetSlider json)
		{
			if (json == null)
				return BlankStack();


			return ViewFactory.DynamicOffsetSliderView(json);
		}

        // Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout ButtonView(JsonViewButtonView json)
		{
			if (json == null)
				return BlankStack();


			return ViewFactory.DynamicButtonView(json);
		}

        // Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout DisplayValueView(JsonViewListDisplayValue json)
		{
			if (json == null)
				return BlankStack();


			return ViewFactory.DynamicDisplayValueView(json);
		}

        // Empty StackLayout - If the View List ('vl') data is null or empty, no item to display in the list box.
		public StackLayout TextView(JsonViewListTextView json)
		{
			if (json == null)
				return BlankStack();


			return ViewFactory.DynamicTextView(json);
		}




		// Empty StackLayout - If the cl data is null or empty, no item to display in the list box.
		public StackLayout ControlList(JsonControlListPage json)
		{
			if (json == null)
				return BlankStack();



            // Fetch the var for the "cl" dictionary in the Json
            List<JObject> jsonControlList = new List<JObject>();
            foreach (JObject item in json.cl)
            {
                jsonControlList.Add(item);
            }

            // Set up the hardware control list
            StackLayout theList = ListFactory.ControlList(jsonControlList);



			// Wrap it in a container stack
			return ContainerStack(theList);
		}


        /// <summary>
        /// Stack used only for vertical spacing; height is in Xamarin.Forms device-independent
        /// units.
        /// </summary>
        public StackLayout SpacerStack(double height)
		{
			StackLayout content = new StackLayout();

			content.HeightRequest = height;


            return content;
		}

		/// <summary>
		/// A zero-height stack with no spacing, margin or padding, so an absent section takes up no
		/// room in the parent layout.
		/// </summary>
		public StackLayout BlankStack()
		{
			StackLayout content = new StackLayout();

			content.HeightRequest = 0;
			content.Spacing = 0; // this space is between the header and the viewmodel
            content.Margin = 0; // this space is between the header and the viewmodel
            content.Padding = 0; // this space is between the header and the viewmodel


			return content;
		}




		protected StackLayout ContainerStack(StackLayout contentStack)
		{
			var stackLayout = new StackLayout()
			{
				Spacing = 0, // this space is between the header and the viewmodel
			};


            // sets the margin of contentStack within container
			stackLayout.Padding = 0;
			stackLayout.Children.Add(contentStack);

			return stackLayout;
		}
		/// <summary>
		/// Clears the container before adding, so it always holds exactly one content stack.
		/// </summary>
		protected void ReplaceContainerStackContent(StackLayout containerStack, StackLayout contentStack)
		{
			containerStack.Children.Clear();
			containerStack.Children.Add(contentStack);
		}
	}
}
