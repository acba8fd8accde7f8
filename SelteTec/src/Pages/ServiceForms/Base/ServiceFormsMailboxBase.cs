/*
 * Lists service forms in a ListView backed by an observable collection, and swaps to an
 * empty-state placeholder when the collection is empty. Subclasses supply the initial forms
 * through ServiceFormData, turn on tap handling with canSelectRows, and handle taps in
 * SelectedServiceForm. The bottom button or the toolbar item opens a compose page with this page
 * as its receiver. ServiceFormComposed adds each resulting form at the top of the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using SelteTec.Contracts;
using SelteTec.DependencyServices;
using SelteTec.UI;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SelteTec.Styles;

using SelteTec.Data.API;

namespace SelteTec.Pages.ServiceForms.Base
{
	public class ServiceFormsMailboxBase: BasePage , IServiceFormReceiver
	{
		ListView listView;
		/// <summary>
		/// Bound as the ListView's ItemsSource, so inserts into this collection update the rows
		/// without resetting the source.
		/// </summary>
		public ObservableCollection<ServiceForm> serviceFormList;
		protected bool canSelectRows = false;

		private StackLayout listViewStack;       // holds the listview and instructional label
		private StackLayout emptyOutboxStack;    // displayed when outbox is empty

		public ServiceFormsMailboxBase(string pageName) : base(pageName)
		{
			// Setup Variables
			serviceFormList = new ObservableCollection<ServiceForm>();

			// Views
			StackLayout rootStack = new StackLayout(){ Spacing = 0 };
			// Starts hidden. UpdateVisibilityOfViews shows either this stack or emptyOutboxStack,
			// never both.
			listViewStack = new StackLayout(){ Spacing = 0, IsVisible = false, VerticalOptions = LayoutOptions.FillAndExpand };
			rootStack.Children.Add(listViewStack);

			Label topInstruction = LabelFactory.TopHeaderInstructionalDetailText("The service forms below will be sent out once you obtain an internet connection");
			topInstruction.Margin = new Thickness(20, 28, 20, 30);
			listViewStack.Children.Add(topInstruction);

			// List View
			listView = new ListView
			{
				ItemTemplate = new DataTemplate(typeof(ServiceFormCell)),
				ItemsSource = serviceFormList,
				RowHeight = 60,
				SeparatorColor = Colors.cellDivider,
				BackgroundColor = Color.Transparent
			};
			listViewStack.Children.Add(listView);

			emptyOutboxStack = TestPlaceholder("Outbox is empty");
			emptyOutboxStack.IsVisible = false;

			rootStack.Children.Add(emptyOutboxStack);

			AEBottomButton button  = ButtonFactory.BottomButton("Create Service Form", OnComposeButtonPressed);
			button.VerticalOptions = LayoutOptions.End;
			rootStack.Children.Add(button);

			Content = rootStack;

			listView.ItemSelected += OnEventRowSelected;

			// ServiceFormData is virtual and is called from this base constructor. A subclass
			// override therefore runs before the subclass constructor body, and it cannot rely on
			// fields that body sets.
			var list = ServiceFormData();
			foreach (ServiceForm form in list)
			{
				serviceFormList.Add(form);
			}

			UpdateVisibilityOfViews();
		}

		protected virtual IList<ServiceForm> ServiceFormData()
		{
			var list = new List<ServiceForm>();

			return list;
		}

		void UpdateVisibilityOfViews()
		{
			if (serviceFormList.Count == 0)
			{
				emptyOutboxStack.IsVisible = true;
				listViewStack.IsVisible = false;
			}
			else
			{
				emptyOutboxStack.IsVisible = false;
				listViewStack.IsVisible = true;
			}
		}

		protected virtual void SelectedServiceForm(ServiceForm form)
		{
			Trace("Need to overwrite 'SelectedServiceForm'");
		}


		/// <summary>
		/// Clearing SelectedItem raises ItemSelected again with a null selection, which the first
		/// check absorbs, while args still holds the tapped form. Rows are deselected even when
		/// canSelectRows is false, so no row stays highlighted.
		/// </summary>
		void OnEventRowSelected(System.Object sender, SelectedItemChangedEventArgs args)
		{
			if (listView.SelectedItem == null){
				return;
			}

			listView.SelectedItem = null; // immediately deselect - just for looks


			if (!canSelectRows){
				return;
			}


			ServiceForm form = (ServiceForm)args.SelectedItem;
			SelectedServiceForm(form);
		}



		public void AddComposeButton(){
			String composeImage = "icon_compose_button.png";
			ToolbarItem composeButton = new ToolbarItem()
			{
				Icon = new FileImageSource { File = composeImage },
				Command = new Command(sender =>
				{
					LaunchBlankServiceForm();
				})
			};
			ToolbarItems.Add(composeButton);
		}
		void OnComposeButtonPressed(System.Object sender, EventArgs args)
		{
			LaunchBlankServiceForm();
		}
		/// <summary>
		/// The compose page gets this page as its receiver before the root page shows it modally.
		/// </summary>
		void LaunchBlankServiceForm(){
			ServiceFormComposePage composeForm = new ServiceFormComposePage();
			composeForm.serviceFormReceiver = this;
			RootPage.Instance.DisplayModalPage(composeForm);
		}
		public void ServiceFormComposed(ServiceForm serviceForm)
		{
			Trace("From Outbox: " + serviceForm.ToString());

			// Index 0 puts the newest form at the top. The visibility update replaces the empty
			// placeholder once the first form arrives.
			serviceFormList.Insert(0, serviceForm);
			UpdateVisibilityOfViews();
		}
	}
}
