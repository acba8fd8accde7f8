/*
 * Welcome screen base that shows a photo slideshow with a text line, an optional text view and
 * pagination dots, laid out one way for tablets and another for phones. The constructor fills the
 * photo, text and view lists from virtual methods that subclasses can override, shows item 0, and
 * builds either a two-column grid (tablet) or a scrolling stack with the photo grid on top
 * (phone). OnAppearing starts RunAnimationTimer when there is more than one photo. Each tick
 * advances the shared photoIndex, cross-fades the photo, fades the text and schedules the next
 * tick while the page is still shown. OnSizeAllocated tracks landscape on tablets to adjust text
 * margins.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using SelteTec.UI.Factories;
using SelteTec.Styles;
using System.Collections;

namespace SelteTec.Pages.Connection.Base
{
    public class WelcomePageBase : BasePage
    {

        // Constructor
        public WelcomePageBase(string pageName) : base(pageName)
        {
            Title = "Welcome";

            // Guards against OnAppearing starting a second timer loop while one is already
            // waiting.
            timerIsRunning = false;

            photoIndex = 0;

            StackLayout mainStackLayout = new StackLayout
            {
                Margin = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            photoImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };

            fadingPhotoImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                Opacity = 0
            };

            // The photo list must be filled before UpdatePhotoWithIndex, which indexes it at
            // photoIndex; an override returning an empty list would make that lookup fail.
            photoJPGList = PhotoJPGList();
            photoIndex = 0;
            UpdatePhotoWithIndex(photoIndex);
            UpdateFadingPhotoWithIndex(photoIndex);

            // TextStack runs first because it creates textLabel and dotsView; an override may
            // leave either null, hence the null checks further on.
            textStack = TextStack();
            mainStackLayout.Children.Add(textStack);
            textList = TextBlocksList();

            UpdateTextWithIndex(photoIndex);

            // textViewContainer is only set if a subclass's TextStack assigns it; while it is
            // null, UpdateTextViewWithIndex does nothing.
            textViewList = TextBlockViewsList();
            UpdateTextViewWithIndex(photoIndex);

            Grid tabletGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Tablet layout: a 45% photo column and a 55% text column. Photo, fading overlay and
            // green triangle share cell (0,0), each later child drawn over the earlier ones.
            if (Tablet())
            {
                mainStackLayout.Orientation = StackOrientation.Horizontal;

                textStack.Padding = new Thickness(0, 200, 0, 0);

                if (textLabel != null)
                {
                    textLabel.FontSize = 20;
                }

                if (dotsView != null)
                {
                    dotsView.Margin = new Thickness(0, 30);
                }

                tabletGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.45, GridUnitType.Star) });
                tabletGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.55, GridUnitType.Star) });

                tabletGrid.Children.Add(photoImage, 0, 0);
                tabletGrid.Children.Add(fadingPhotoImage, 0, 0);
                tabletGrid.Children.Add(GreenTriangle(), 0, 0);

                tabletGrid.Children.Add(LogoImage(), 1, 0);
                tabletGrid.Children.Add(mainStackLayout, 1, 0);

                Content = tabletGrid;

                // isLandscape is still false here, so the portrait margins apply until
                // OnSizeAllocated reports the real size.
                UpdateTabletUIBasedOnOrientation();

                return;
            }

            // Phone layout: one column with the logo also overlaid on the photo; that grid is
            // inserted above the text stack and the whole page scrolls.
            tabletGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            tabletGrid.Children.Add(photoImage, 0, 0);
            tabletGrid.Children.Add(fadingPhotoImage, 0, 0);
            tabletGrid.Children.Add(GreenTriangle(), 0, 0);
            tabletGrid.Children.Add(LogoImage(), 0, 0);

            mainStackLayout.Children.Insert(0, tabletGrid);

            ScrollView mainScrollView = new ScrollView
            {
                Content = mainStackLayout
            };

            Content = mainScrollView;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // With a single photo a tick would change nothing, so the timer only starts for two or
            // more.
            if (photoJPGList != null && photoJPGList.Count > 1 && timerIsRunning == false)
            {
                RunAnimationTimer();
            }
        }

        async void OnButtonPressed(object sender, System.EventArgs e)
        {
            UnitConnectionPage pushPage = new UnitConnectionPage();

            await Navigation.PushAsync(pushPage);
        }

        /// <summary>
        /// Copies both inputs into new lists, replacing the current ones; a null photoNames fails
        /// in the foreach, while a null textBlocks leaves an empty text list. textViewList is not
        /// touched.
        /// </summary>
        protected virtual void AddPhotosAndText(IList<string> photoNames, IList<string> textBlocks)
        {
            photoJPGList = new List<string>();
            foreach (string photo in photoNames)
            {
                photoJPGList.Add(photo);
            }

            textList = new List<string>();
            if(textBlocks != null)
            {
                foreach(string textBlock in textBlocks)
                {
                    textList.Add(textBlock);
                }
            }
        }

        /// <summary>
        /// The default single photo means the slideshow timer never starts unless a subclass
        /// supplies more.
        /// </summary>
        protected virtual IList<string> PhotoJPGList()
        {
            return new List<string>
            {
                "photo_welcome_1"
            };
        }

        protected virtual IList<string> TextBlocksList()
        {
            return new List<string>
            {
                "Text 1"
            };
        }

        protected virtual IList<View> TextBlockViewsList()
        {
            return new List<View>
            {
                new Label { Text = "Text 1" }
            };
        }

        /// <summary>
        /// Besides returning the stack, this sets textLabel and dotsView, which the update and
        /// timer code rely on.
        /// </summary>
        protected virtual StackLayout TextStack()
        {
            StackLayout newTextStack = new StackLayout();
            newTextStack.VerticalOptions = LayoutOptions.FillAndExpand;
            newTextStack.HorizontalOptions = LayoutOptions.FillAndExpand;
            newTextStack.Margin = new Thickness(20, 12, 20, 0);

            textLabel = LabelFactory.GetLabel("", 15, Colors.textGrey, CustomFont.Helvetica_55_Roman);
            textLabel.HorizontalOptions  = LayoutOptions.CenterAndExpand;
            textLabel.VerticalOptions = LayoutOptions.Center;
            newTextStack.Children.Add(textLabel);

            dotsView = new PaginationDotsView();
            dotsView.Margin = new Thickness(0, 10);
            dotsView.HorizontalOptions = LayoutOptions.Center;
            dotsView.VerticalOptions = LayoutOptions.StartAndExpand;
            newTextStack.Children.Add(dotsView);

            return newTextStack;
        }

        /// <summary>
        /// Waits 7.5 s, then advances the slide. The flag is cleared before the page check, so if
        /// the page has left the screen the loop ends and a later OnAppearing can start it again.
        /// </summary>
        async void RunAnimationTimer()
        {
            timerIsRunning = true;

            await Task.Delay(7500);

            timerIsRunning = false;

            Trace("Timer Fired");

            // isOnStage and Parent together decide whether the page is still shown; if not, no
            // further tick is scheduled.
            if (Parent != null && isOnStage)
            {
                photoIndex++;
                // The index wraps at the end of the photo list, e.g. 0, 1, 2, 0 for three photos.
                if(photoIndex >= photoJPGList.Count)
                {
                    photoIndex = 0;
                }

                if(dotsView != null)
                {
                    dotsView.UpdateSelectedDot(photoIndex);
                }

                // Cross-fade: the main image switches to the new photo while the overlay, still
                // holding the old photo, becomes opaque and then fades out over it.
                UpdatePhotoWithIndex(photoIndex);
                FadeFadingPhoto();

                if (textLabel != null)
                {
                    // Text fades out over 400 ms, changes, then fades back in over 400 ms.
                    await textLabel.FadeTo(0, 400, Easing.Linear);
                    UpdateTextWithIndex(photoIndex);
                    await textLabel.FadeTo(1, 400, Easing.Linear);
                }

                if (textViewContainer != null)
                {
                    await textViewContainer.FadeTo(0, 400, Easing.Linear);
                    UpdateTextViewWithIndex(photoIndex);
                    await textViewContainer.FadeTo(1, 400, Easing.Linear);
                }

                // The overlay is loaded with the new photo and hidden, ready to hold the "old"
                // image on the next tick; then the loop schedules itself again.
                UpdateFadingPhotoWithIndex(photoIndex);
                fadingPhotoImage.Opacity = 0;
                RunAnimationTimer();
            }
        }

        /// <summary>
        /// Builds the file name from the entry at the field photoIndex, adding "_iPad" on tablets
        /// and ".jpg"; e.g. "photo_welcome_1" becomes "photo_welcome_1_iPad.jpg" on a tablet.
        /// </summary>
        void UpdatePhotoWithIndex(int index)
        {
            string extension = "";
            if (Tablet())
            {
                extension = "_iPad";
            }
            extension += ".jpg";

            string photoSource = photoJPGList[photoIndex] + extension;
            Trace("Source: " + photoSource);

            if (photoImage != null)
            {
                photoImage.Source = photoSource;
            }
        }

        /// <summary>
        /// Same naming as UpdatePhotoWithIndex, applied to the overlay image.
        /// </summary>
        void UpdateFadingPhotoWithIndex(int index)
        {
            string extension = "";
            if (Tablet())
            {
                extension = "_iPad";
            }
            extension += ".jpg";

            string photoSource = photoJPGList[photoIndex] + extension;

            fadingPhotoImage.Source = photoSource;
        }

        /// <summary>
        /// If photoIndex is beyond the text list, the previous text stays shown.
        /// </summary>
        void UpdateTextWithIndex(int index)
        {
            if (textLabel != null && textList != null && photoIndex < textList.Count)
            {
                textLabel.Text = textList[photoIndex];
            }
        }

        /// <summary>
        /// The container is always emptied; if photoIndex has no matching view, it stays empty. The
        /// same View instances are re-added each time the slideshow cycles.
        /// </summary>
        void UpdateTextViewWithIndex(int index)
        {
            if (textViewContainer != null)
            {
                textViewContainer.Children.Clear();

                if (textViewList != null && photoIndex < textViewList.Count)
                {
                    View viewToAdd = textViewList[photoIndex];
                    textViewContainer.Children.Add(viewToAdd);
                }
            }
        }

        /// <summary>
        /// Shows the overlay fully, then starts a 700 ms fade to transparent without waiting for
        /// it.
        /// </summary>
        void FadeFadingPhoto()
        {
            fadingPhotoImage.Opacity = 1;
            fadingPhotoImage.FadeTo(0, 700, Easing.Linear);
        }

        /// <summary>
        /// On tablets a width greater than the height counts as landscape; a square size counts as
        /// portrait.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Tablet())
            {
                if (width > height)
                {
                    isLandscape = true;
                }
                else
                {
                    isLandscape = false;
                }

                UpdateTabletUIBasedOnOrientation();
            }
        }

        /// <summary>
        /// Landscape gives the text stack wider side margins (50 left, 100 right) than portrait
        /// (20, 50 plus 12 on top).
        /// </summary>
        private void UpdateTabletUIBasedOnOrientation()
        {
            if (isLandscape)
            {
                textStack.Margin = new Thickness(50, 0, 100, 0);
            }
            else
            {
                textStack.Margin = new Thickness(20, 12, 50, 0);
            }
        }

        /// <summary>
        /// Bottom-left overlay; the -1 left and bottom margins push it one unit past the cell edge.
        /// </summary>
        Image GreenTriangle()
        {
            string source = "photo_welcome_green";

            if (Tablet())
            {
                source += "_iPad";
            }
            source += ".png";

            Image image = new Image
            {
                Source = source,
                Margin = new Thickness(-1, 0, 0, -1),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End
            };

            return image;
        }

        /// <summary>
        /// Top-right overlay; the -1 top and right margins push it one unit past the cell edge.
        /// </summary>
        Image LogoImage()
        {
            string source = "photo_welcome_galleza";

            if (Tablet())
            {
                source += "_iPad";
            }
            source += ".png";

            Image image = new Image
            {
                Source = source,
                Margin = new Thickness(0, -1, -1, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };

            return image;
        }

        /// <summary>
        /// The protected fields let subclasses reach the dots, text stack, label and text view
        /// container built or used here.
        /// </summary>
        protected PaginationDotsView dotsView;
        protected StackLayout textStack;
        Image photoImage;
        Image fadingPhotoImage;
        protected Label textLabel;

        bool isLandscape;
        bool timerIsRunning;
        int photoIndex;
        IList<string> photoJPGList;
        IList<string> textList;
        IList<View> textViewList;

        protected StackLayout textViewContainer;
    }
}
