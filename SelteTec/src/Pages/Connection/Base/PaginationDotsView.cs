/*
 * Horizontal row of three dot images that marks which item of a sequence is showing, with the
 * first dot on at start. UpdateSelectedDot turns on the dot at the given index and turns every
 * other dot off.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace SelteTec.Pages.Connection.Base
{
    public class PaginationDotsView : StackLayout
    {

        // Constructor
        public PaginationDotsView()
        {
            this.Orientation = StackOrientation.Horizontal;
            this.Spacing = 12;

            dot1 = new Image { Source = "icon_welcome_dot_on.png" };
            dot2 = new Image { Source = "icon_welcome_dot_off.png" };
            dot3 = new Image { Source = "icon_welcome_dot_off.png" };

            // The list mirrors the three fields so UpdateSelectedDot can loop over the dots by
            // index.
            dots = new List<Image>();
            dots.Add(dot1);
            dots.Add(dot2);
            dots.Add(dot3);

            this.Children.Add(dot1);
            this.Children.Add(dot2);
            this.Children.Add(dot3);
        }

        public void UpdateSelectedDot(int index)
        {
            for(int i = 0; i < dots.Count; i++)
            {
                Image dot = dots[i];
                // An index outside 0 to 2 matches no dot, so all three end up off.
                if(i == index)
                {
                    dot.Source = "icon_welcome_dot_on.png";
                }
                else
                {
                    dot.Source = "icon_welcome_dot_off.png";
                }
            }
        }

        Image dot1;
        Image dot2;
        Image dot3;
        IList<Image> dots;
    }
}
