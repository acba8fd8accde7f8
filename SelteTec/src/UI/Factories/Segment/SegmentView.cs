/*
 * Builds a horizontal segmented control from a title-to-value dictionary and tracks which value is
 * selected. SetValuesAndDraw creates one SingleSegment per entry, giving each the same width hint
 * and its end-cap position, and attaches a tap handler to each. OnSegmentClicked then stores the
 * tapped segment's Value, raises ValueChanged and repaints every segment against the new value.
 */
using System;
using System.Collections.Generic;
using SelteTec.Constants;
using SelteTec.Styles;
using Xamarin.Forms;

namespace SelteTec.UI.Factories.Segment
{
    public class SegmentView : StackLayout
    {
        public int Value { get; private set; }
        public string SegmentGroupID { get; private set; }
        SingleSegment SelectedSegment;

        public event EventHandler ValueChanged;
           
        public SegmentView()
        {
            Orientation = StackOrientation.Horizontal;
            VerticalOptions = LayoutOptions.Start;
            Spacing = 0;
            HeightRequest = 40;
        }

        public void SetValuesAndDraw(Dictionary<string, int> segmentedDict, int initialValue, string segmentGroupID = null, bool useIconImages = false)
        {            
            Value = initialValue;
            SegmentGroupID = segmentGroupID;

            // The longest title length is passed to every segment so they share one width; titles
            // "On" and "Off" give 3.
            int maxCharCount = 0;
            foreach (var pair in segmentedDict)
            {
                var charCount = pair.Key.Length;
                if (charCount > maxCharCount)
                {
                    maxCharCount = charCount;
                }
            }

            var totalCount = segmentedDict.Count;            
            var count = 0;
            foreach (var pair in segmentedDict)
            {
                SingleSegment segment = new SingleSegment();
                // The first entry gets the left cap, the last the right cap, and the others none;
                // a single entry is drawn as a left end only.
                if (count == 0)
                {
                    segment.SetValueAndDraw(pair.Key, pair.Value, maxCharCount, true, false, useIconImages);
                }
                else if (count == totalCount - 1)
                {
                    segment.SetValueAndDraw(pair.Key, pair.Value, maxCharCount, false, true, useIconImages);
                }
                else
                {
                    segment.SetValueAndDraw(pair.Key, pair.Value, maxCharCount, false, false, useIconImages);
                }

                // Paints each segment as selected or not against the initial value.
                segment.SetImageWithSelectedValue(initialValue);



                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.Tapped += OnSegmentClicked;
                segment.GestureRecognizers.Add(tap);

                Children.Add(segment);
                count += 1;

                // Separators sit only between segments of a control with more than two, so three
                // entries give two separators and two entries give none.
                if (totalCount > 2 && count < totalCount)
                {
                    var separator = new BoxView
                    {
                        WidthRequest = 1,
                        HeightRequest = 40,
                        BackgroundColor = Colors.segmentControllerSeparator
                    };

                    Children.Add(separator);
                }
            }
        }

        public void OnSegmentClicked(object sender, EventArgs args)
        {
            // Value is updated and ValueChanged raised before the segments are repainted.
            SelectedSegment = sender as SingleSegment;
            Value = SelectedSegment.Value;
            BroadcastValueChangedEvent();

            foreach (View view in Children)
            {
                // The exact type check skips the BoxView separators.
                if (view.GetType() == typeof(SingleSegment))
                {
                    (view as SingleSegment).SetImageWithSelectedValue(Value);
                }
            }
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
}
