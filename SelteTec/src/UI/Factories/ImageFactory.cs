using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SelteTec.UI.Factories
{
    /// <summary>
    /// Builds the app's shared images by composing asset file names from flags, device idiom and
    /// state. Each call returns a new view, so a result can be placed in only one layout.
    /// </summary>
    public static class ImageFactory
    {
        #region General Icons
        /// <summary>
        /// Icon that appears to the right of the cell and is used to
        /// indicate that the cell will push another page onto navigation stack.
        /// </summary>
        /// <returns></returns>
        public static Image NavigationChevron()
        {
            Image image = new Image
            {
                Source = "icon_nav_chevron.png"
            };
            image.HorizontalOptions = LayoutOptions.End;
            image.VerticalOptions = LayoutOptions.Center;

            return image;
        }

        /// <summary>
        /// The name is built as "icon_hexagon_" + colour + optional "_lg" + ".png". For example,
        /// isGreen true and isLarge false gives "icon_hexagon_green.png". RadioHexIconFileNameGreen
        /// and RadioHexIconFileNameLightGrey produce the same names, so the two sets of assets must
        /// stay in step.
        /// </summary>
        public static Image RadioSelectionChevron(bool isGreen = false, bool isLarge = false)
        {
            string image_name = "icon_hexagon_";
            if (isGreen)
            {
                image_name += "green";
            }
            else
            {
                image_name += "light_grey";
            }

            if (isLarge)
            {
                image_name += "_lg";
            }

            // The extension is appended last so that the "_lg" size suffix sits before it.
            image_name = image_name + ".png";

            Image image = new Image
            {
                Source = image_name
            };
            // End and Center let the icon hug the right edge of a cell row, the same way
            // NavigationChevron does.
            image.HorizontalOptions = LayoutOptions.End;
            image.VerticalOptions = LayoutOptions.Center;

            return image;
        }

        /// <summary>
        /// Icon that appears in message popup pages that don't require
        /// animations.
        /// </summary>
        /// <param name="imageName"></param>
        /// <returns></returns>
        public static Image MessageIcon(string imageName)
        {
            Image image = new Image
            {
                Source = imageName
            };
            image.HorizontalOptions = LayoutOptions.Center;
            image.VerticalOptions = LayoutOptions.Center;
            image.Margin = new Thickness(0, 10, 0, 20);

            return image;
        }

        /// <summary>
        /// Icon that appears in the message popup for type warning.
        /// </summary>
        /// <returns></returns>
        public static Image WarningMessageIcon()
        {
            return MessageIcon("icon_warning_large.png");
        }

        /// <summary>
        /// Icon that appears in the message popup for type activity.
        /// </summary>
        /// <returns></returns>
        public static Grid ActivityMessageIcon()
        {
            // The large variant is used so it matches the size of the static large popup icons.
            var view = new LoadingAnimationIcon(true)
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 20)
            };

            // Starting here is idempotent: OnParentSet also starts the animation when the view is
            // attached, and the isAnimating guard stops a second loop from running.
            view.StartAnimating();

            return view;
        }

        /// <summary>
        /// Icon that appears in the message popup for type success.
        /// </summary>
        /// <returns></returns>
        public static Image SuccessMessageIcon()
        {
            return MessageIcon("icon_success_large.png");
        }

        /// <summary>
        /// Icon that appears in the message popup for type error.
        /// </summary>
        public static Image ErrorMessageIcon()
        {
            return MessageIcon("icon_error_large.png");
        }

        /// <summary>
        /// Icon that appears in the message popup for type bluetooth.
        /// </summary>
        public static Image BluetoothErrorMessageIcon()
        {
            return MessageIcon("icon_bluetooth_large.png");
        }

        /// <summary>
        /// Icon that appears in the message popup for type info.
        /// </summary>
        /// <returns></returns>
        public static Image InfoMessageIcon()
        {
            return MessageIcon("icon_info_large.png");
        }

        /// <summary>
        ///  Icon that appears in the message popup for out of range error.
        /// </summary>
        /// <returns></returns>
        public static Image BluetoothRangeErrorMessageIcon()
        {
            string icon_name = "icon_bluetooth_range";
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                icon_name += "_iPad";
            }
            icon_name += ".png";

            return MessageIcon(icon_name);
        }

        /// <summary>
        /// The white variant is chosen when isManager is true, for example
        /// "icon_bst_check_white.png".
        /// </summary>
        public static Image BSTSuccessIcon(bool isManager = false)
        {
            string icon_name = "icon_bst_check";
            if (isManager)
            {
                icon_name += "_white";
            }
            icon_name += ".png";

            Image image = new Image
            {
                Source = icon_name
            };

            return image;
        }

        public static Image BSTErrorIcon()
        {
            Image image = new Image
            {
                Source = "icon_bst_x.png"
            };

            return image;
        }

        /// <summary>
        /// The hex icon that appears for recent eventss.
        /// </summary>
        /// <param name="eventTypeID"></param>
        /// <returns></returns>
        public static Image EventHexIcon(int eventTypeID)
        {
            string imageName = EventHexIconImageName(eventTypeID);

            Image image = new Image
            {
                Source = imageName,
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start
            };

            return image;
        }

        /// <summary>
        /// Gets the name of the image to be displayed.
        /// </summary>
        /// <param name="eventTypeID"></param>
        /// <returns></returns>
        public static string EventHexIconImageName(int eventTypeID)
        {
            string imageName = "icon_event_hex_";

            // color
            if (eventTypeID == 1) { imageName += "green"; }
            else if (eventTypeID == 2) { imageName += "yellow"; }
            else if (eventTypeID == 3) { imageName += "red"; }
            else { imageName += "grey"; }

            imageName += ".png";

            return imageName;
        }

        public static Image EventHexIcoWithColor(string color)
        {
            string imageName = EventHexIconImagNameWithColor(color);

            Image image = new Image
            {
                Source = imageName,
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.Start
            };

            return image;
        }

        /// <summary>
        /// The colour match is exact and case-sensitive. Any other value, including null or "Red",
        /// falls back to yellow, so the result always names one of four assets.
        /// </summary>
        public static string EventHexIconImagNameWithColor(string color)
        {
            string colorValue = "yellow";

            if (color == "red" || color == "green" || color == "grey" || color == "yellow")
            {
                colorValue = color;
            }

            return "icon_event_hex_" + colorValue + ".png";
        }

        /// <summary>
        /// The hex icon that appears for radio selection.
        /// </summary>
        /// <param name="isGreen"></param>
        /// <param name="isLarge"></param>
        /// <returns></returns>
        public static Image RadioHexIcon(bool isGreen, bool isLarge)
        {
            string imageName;
            if (isGreen)
            {
                imageName = RadioHexIconFileNameGreen(isLarge);
            }
            else
            {
                imageName = RadioHexIconFileNameLightGrey(isLarge);
            }

            Image image = new Image
            {
                Source = imageName,
                Margin = new Thickness(0, 0, 20, 0)
            };

            return image;
        }

        public static string RadioHexIconFileNameGreen(bool isLarge = false)
        {
            string lg = "";
            if (isLarge)
            {
                lg = "_lg";
            }

            return "icon_hexagon_green" + lg + ".png";
        }

        public static string RadioHexIconFileNameLightGrey(bool isLarge = false)
        {
            string lg = "";
            if (isLarge)
            {
                lg = "_lg";
            }

            return "icon_hexagon_light_grey" + lg + ".png";
        }

        /// <summary>
        ///  The dot that's placed on the various plot points in the xy chart.
        /// </summary>
        /// <returns></returns>
        public static string XYGraphHexDot()
        {
            string icon_name = "icon_xygraph_hex";

            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                icon_name += "_iPad";
            }
            icon_name += ".png";

            return icon_name;
        }

        /// <summary>
        /// The red x that gets inicated when the cascade ignition sequence is rejected.
        /// </summary>
        /// <returns></returns>
        public static Image IgnitionSequenceErrorRedX(bool isLarge = false)
        {
            // see if ignition synch cascade error message show show small or large x
            string icon_name = "icon_small_red_x";
            if (isLarge)
            {
                icon_name = "icon_small_red_x";
            }

            Image image = new Image
            {
                Source = icon_name,
                Margin = new Thickness(-5, 0, 0, 0)
            };

            return image;
        }

        /// <summary>
        /// The icon that gets indicated when a slave unt is ignited as part of a cascade ignition sequence.
        /// </summary>
        /// <returns></returns>
        public static Image IgnitionSequenceInProgress(bool isLarge = false)
        {
            // see if ignition synch cascade error message show show small or large icon
            string icon_name = "icon_small_red_x";
            if (isLarge)
            {
                icon_name = "icon_small_red_x";
            }

            Image image = new Image
            {
                Source = icon_name,
                Margin = new Thickness(-5, 0, 0, 0)
            };

            return image;
        }

        /// <summary>
        /// The unit status icon icon_us_flame_yellow_lg.
        /// </summary>
        public static Image UnitStatusIcon(int state = 0)
        {
            string image_prefix = "icon_us_";

            string image_postfix = ".png";
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                image_postfix = "_lg" + image_postfix;
            }

            string state_string = "";
            if (state == 1) // FLAME ON YELLOW - NORMAL OPERATION MODE
            {
                state_string = "flame_yellow";
            }
            else if (state == 2) // ALERT YELLOW - ANY MINOR WARNING
            {
                state_string = "alert_yellow";
            }
            else if (state == 3) // ALERT RED - ANY MAJOR WARNING
            {
                state_string = "alert_red";
            }
            else // FLAME OFF GREEN - FLAME OFF
            {
                state_string = "check_green";
            }

            string image_name = image_prefix + state_string + image_postfix;

            Image image = new Image
            {
                Source = image_name
            };

            return image;
        }

        /// <summary>
        /// Returns the hex image for any given plant state.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string UnitStatusIconHex(string color)
        {
            string image_name = null;

            string lg = "";
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet)
            {
                lg = "_iPad";
            }

            if (color != null)
            {
                color = color.ToLower();

                switch (color)
                {
                    case "grey":
                    case "green":
                    case "red":
                    case "yellow":
                    case "orange":
                    case "white":
                    case "light_grey":
                        image_name = "icon_us_hex_" + color + lg + ".png";
                        break;
                }
            }

            // default to grey
            if (image_name == null)
            {
                image_name = "icon_ps_hex_grey" + lg + ".png";
            }

            return image_name;
        }
        #endregion
    }

    #region BST Animation View
    public class LoadingAnimationIcon : Grid
    {
        Image topLine, middleLine, bottomLine;

        bool isAnimating;

        public LoadingAnimationIcon(bool isLarge = false)
        {
            // A single star-sized row and column make all four images occupy the same cell, so
            // they draw on top of one another.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.VerticalOptions = LayoutOptions.CenterAndExpand;

            string image_postfix = ".png";
            if (isLarge)
            {
                image_postfix = "_lg" + image_postfix;
            }

            Image background = new Image
            {
                Source = "icon_loading_back" + image_postfix
            };
            topLine = new Image
            {
                Source = "icon_loading_1" + image_postfix
            };
            middleLine = new Image
            {
                Source = "icon_loading_2" + image_postfix
            };
            bottomLine = new Image
            {
                Source = "icon_loading_3" + image_postfix
            };

            // The order of children sets the drawing order, so the background must be added first
            // to sit beneath the lines.
            this.Children.Add(background);
            this.Children.Add(topLine);
            this.Children.Add(middleLine);
            this.Children.Add(bottomLine);

            // The lines start hidden so that the first pass of the loop fades them in from
            // nothing.
            this.topLine.Opacity = 0;
            this.middleLine.Opacity = 0;
            this.bottomLine.Opacity = 0;
        }

        /// <summary>
        /// The animation is tied to attachment: detaching clears the flag, so the loop ends after
        /// its current pass, and attaching starts it again.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            {
                if (this.Parent == null)
                {
                    this.StopAnimating();
                }
                else
                {
                    this.StartAnimating();
                }
            }
        }

        /// <summary>
        /// The flag guard ensures that repeated calls never launch two loops at once on the same
        /// images.
        /// </summary>
        public void StartAnimating()
        {
            if (!this.isAnimating)
            {
                this.isAnimating = true;
                this.DoAnimationLoop();
            }
        }

        /// <summary>
        /// This only clears the flag. The running pass finishes its fades, which take up to about
        /// 1.5 s, and then stops.
        /// </summary>
        public void StopAnimating()
        {
            this.isAnimating = false;
        }

        /// <summary>
        /// This is async void because it is fired and forgotten, so callers never await it. One
        /// pass takes 6 × 120 ms of fades plus a 750 ms pause, about 1.47 s.
        /// </summary>
        async void DoAnimationLoop()
        {
            uint time = 120;

            await this.topLine.FadeTo(1, time, Easing.Linear);
            await this.middleLine.FadeTo(1, time, Easing.Linear);
            await this.bottomLine.FadeTo(1, time, Easing.Linear);

            await Task.Delay(750);

            await this.topLine.FadeTo(0, time, Easing.Linear);
            await this.middleLine.FadeTo(0, time, Easing.Linear);
            await this.bottomLine.FadeTo(0, time, Easing.Linear);

            // The loop repeats only while the view is still in a tree two levels deep, still
            // flagged and still visible. In any other case the flag is reset so that a later
            // StartAnimating can begin a fresh loop.
            if (this.Parent != null && this.Parent.Parent != null && this.isAnimating && this.IsVisible)
            {
                // This call is not awaited, so each pass starts the next one instead of nesting
                // inside the previous one.
                this.DoAnimationLoop();
            }
            else
            {
                this.isAnimating = false;
            }
        }
    }
    #endregion
}
