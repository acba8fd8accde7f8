/*
 * Shows a two-button toggle between fast and slow logging graph types and keeps graphType in step
 * with the highlighted button. SetValuesAndDraw creates both TrendingSegmentButton instances,
 * highlighting the one that matches the given type, and hooks both taps to OnSegmentClicked. That
 * handler flips the type, swaps the highlight and raises ValueChanged. A highlighted button is
 * also disabled.
 */
using System;
using SelteTec.Constants;
using SelteTec.Constants.Trending;
using SelteTec.Styles;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Segment
{
    public class TrendingSegmentView : StackLayout
    {
        public GraphOptionType graphType;
        TrendingSegmentButton fastButton;
        TrendingSegmentButton slowButton;

        public event EventHandler ValueChanged;

        public TrendingSegmentView()
        {
            Orientation = StackOrientation.Horizontal;
            VerticalOptions = LayoutOptions.Start;
            Spacing = 0;
            HeightRequest = 60;
        }

        public void SetValuesAndDraw(GraphOptionType graphType, string fastTitle, string slowTitle)
        {
            this.graphType = graphType;

            // If graphType is neither option, both buttons start unhighlighted.
            var isFastHighlighted = graphType == GraphOptionType.FastLogging;
            fastButton = new TrendingSegmentButton(GraphOptionType.FastLogging, fastTitle, isFastHighlighted);
            Children.Add(fastButton);

            TapGestureRecognizer fastTapGesture = new TapGestureRecognizer();
            fastTapGesture.Tapped += OnSegmentClicked;
            fastButton.GestureRecognizers.Add(fastTapGesture);

            var isSlowHighlighted = graphType == GraphOptionType.SlowLogging;
            slowButton = new TrendingSegmentButton(GraphOptionType.SlowLogging, slowTitle, isSlowHighlighted);
            Children.Add(slowButton);

            TapGestureRecognizer slowTapGesture = new TapGestureRecognizer();
            slowTapGesture.Tapped += OnSegmentClicked;
            slowButton.GestureRecognizers.Add(slowTapGesture);
        }


        /// <summary>
        /// Ignores which button was tapped and simply flips: FastLogging becomes SlowLogging, and
        /// any other value becomes FastLogging.
        /// </summary>
        public void OnSegmentClicked(object sender, EventArgs args)
        {
            if (graphType == GraphOptionType.FastLogging)
            {
                graphType = GraphOptionType.SlowLogging;
                fastButton.UpdateButtonState(false);
                slowButton.UpdateButtonState(true);
            }
            else
            {
                graphType = GraphOptionType.FastLogging;
                fastButton.UpdateButtonState(true);
                slowButton.UpdateButtonState(false);
            }

            // Raised after the buttons are restyled, so listeners read the new graphType.
            BroadcastValueChangedEvent();
        }

        void BroadcastValueChangedEvent()
        {
            if (ValueChanged != null)
            {
                EventArgs e = new EventArgs();
                ValueChanged(this, e);
            }
        }
    }

    /// <summary>
    /// One half of the trending toggle: a full-width coloured block with a centred title.
    /// </summary>
    public class TrendingSegmentButton : StackLayout
    {
        public GraphOptionType graphType;
        public Label titleLabel { get; set; }

        public TrendingSegmentButton(GraphOptionType graphType, string title, bool isHighlighted = false)
        {
            this.graphType = graphType;

            titleLabel = LabelFactory.GetLabel(title, 18, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            // Overwritten by UpdateButtonState at the end of the constructor.
            BackgroundColor = Colors.green;
            Children.Add(titleLabel);

            UpdateButtonState(isHighlighted);
        }

        /// <summary>
        /// Highlighted means white background, grey text, full opacity and disabled. Otherwise the
        /// button gets a grey background, black text and half opacity and stays enabled, so only
        /// the unhighlighted choice can be tapped.
        /// </summary>
        public void UpdateButtonState(bool isHighlighted = false)
        {
            if (isHighlighted)
            {
                titleLabel.TextColor = Colors.textGrey;
                BackgroundColor = Colors.textWhite;

                Opacity = 1;
                IsEnabled = false; // if a button is highlighted it should be disabled
            }
            else
            {
                titleLabel.TextColor = Colors.textBlack;
                BackgroundColor = Colors.grey;

                Opacity = 0.5;
                IsEnabled = true;
            }
        }
    }
}
