/*
 * A white, gap-free stack holds a group of rows with an optional switch header that shows or hides
 * them. ConfigureWithContent builds the header, then a content stack with dividers between rows,
 * and sets Value. When there is no header, Value is forced to true so the rows stay visible.
 * Toggling the header switch updates Value, raises ValueChanged (DynamicCellGroupCell reads Value
 * from it) and refreshes the content's visibility.
 */
using System;
using System.Collections.Generic;
using SelteTec.Data.JsonObjects;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories.Cells;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.CellGroup
{
    public class CellGroupView : StackLayout
    {
        public StackLayout ContentStack { get; set; }
        public bool Value { get; set; }

        public event EventHandler ValueChanged;

        public CellGroupView() : base()
        {
            this.Padding = 0;
            this.Spacing = 0;
            this.BackgroundColor = Colors.white;
        }

        /// <summary>
        /// ContentStack must exist before UpdateContentVisiblity runs, which this method ensures by
        /// creating it first.
        /// </summary>
        public void ConfigureWithContent(string labelTitle, IList<StackLayout> items, bool initialValue)
        {
            if (labelTitle != null)
            {
                // The switch row is wired to OnSwitchValueChanged, which is the only path that
                // raises ValueChanged; configuring never raises it.
                StackLayout labelStack = CellFactory.SwitchCell(labelTitle, initialValue, OnSwitchValueChanged);

                this.Children.Add(labelStack);
                this.Children.Add(CellFactory.CellDivider(false));
            }

            StackLayout contentStack = new StackLayout() { Spacing = 0 };
            contentStack.Padding = 0;

            this.ContentStack = contentStack;
            this.Children.Add(this.ContentStack);

            // Holds the item count, so a divider follows every item but the last. For 3 items the
            // stack is item, divider, item, divider, item; for 1 item there is no divider.
            int lastItemIndex =  items.Count;
            int itemsCount = 0;

            foreach (var item in items)
            {
                this.ContentStack.Children.Add(item);
                itemsCount++;
                if (itemsCount < lastItemIndex)
                {
                    this.ContentStack.Children.Add(CellFactory.GroupedCellDivider());
                }
            }

            if (labelTitle != null)
            {
                this.Value = initialValue;
            }
            else
            {
                // With no header there is no way to toggle, so the rows are always shown.
                this.Value = true;
            }
            
            this.UpdateContentVisiblity();
        }

        #region Events

        public void OnSwitchValueChanged(object sender, EventArgs args)
        {
            // Relies on the sender being the header Switch.
            Switch switchView = sender as Switch;
            this.Value = switchView.IsToggled;
            this.BroadcastValueChangedEvent();

            this.UpdateContentVisiblity();
        }

        #endregion

        #region Handlers

        private void BroadcastValueChangedEvent()
        {
            if (this.ValueChanged != null)
            {
                EventArgs args = new EventArgs();
                this.ValueChanged(this, args);
            }
        }

        private void UpdateContentVisiblity()
        {
            if (this.Value)
            {
                this.ContentStack.IsVisible = true;
            }
            else
            {
                this.ContentStack.IsVisible = false;
            }
        }

        #endregion
    }
}
