/*
 * Builds a fault event detail screen: a header with fault code, date and title over a background
 * picture, an image grid, and an optional service form button. The grid stacks an overview picture
 * of the unit with a highlight of the fault location. The constructor reads the event JSON and the
 * fault image data, then creates the overview and detail images. OnSizeChanged runs on every size
 * change, places one or two red dots or a dimmed rectangle in proportion to the square grid, and
 * starts async animations. OverviewImage and DetailImage decode embedded bitmaps and draw them
 * with SkiaSharp.
 */
using System;
using System.Threading.Tasks;
using SelteTec.Contracts;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.Readers;
using SelteTec.Classes;
using SelteTec.DRANEDOR.Utils;
using SelteTec.Pages;
using SelteTec.Pages.ServiceForms;
using SelteTec.Styles;
using SelteTec.UI.CustomRenderers;
using SelteTec.UI.Factories;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SelteTec.UI.UnitStatus
{
    public class EventDetailsView : StackLayout
    {
        Grid topGrid;

        /// <summary>
        /// Chooses the highlight built in OnSizeChanged; None leaves only the overview picture.
        /// </summary>
        FaultImageDetailType detailType;

        /// <summary>
        /// Fault location as fractions of the image grid's side. The first dot uses the start point
        /// and the second dot the end point; the rectangle uses them as opposite corners.
        /// </summary>
        float detailStartX;
        float detailStartY;
        float detailEndX;
        float detailEndY;

        Grid imageGrid;
        OverviewImage overviewImage;
        DetailImage detailImage;
        /// <summary>
        /// Created on the first size change and reused afterwards, so later size changes move these
        /// views instead of adding more children.
        /// </summary>
        SkiaSharpDotView dotView;
        SkiaSharpDotView dotView2;

        SkiaSharpFrameView frameView;
        SkiaSharpBoxView boxView;

        /// <summary>
        /// Kept so the service form can be prefilled with the same event details shown here.
        /// </summary>
        string dateTime;

        int faultEventID;
        int faultCode;
        string faultTitle;
        string faultDescription;

        /// <summary>
        /// testUnit, when given, replaces the user's current unit for the fault image lookup only;
        /// the service form button still reads User.Instance.currentUnit.
        /// </summary>
        public EventDetailsView(JsonViewEventDetailsView json,Unit testUnit = null)
        {
            // The negative top margin pulls the header 30 units up into the space above the view.
            topGrid = new Grid()
            {
                Margin = new Thickness(0, -30, 0, 0)
            };
            Children.Add(topGrid);


            UIUtils.AddSimpleGridDefinitionsForViewStacking(topGrid);

            var unitStatusBackground = new Image
            {
                Source = ImageSource.FromFile("background_unit_status_green.jpg") 
            };
            unitStatusBackground.Aspect = Aspect.AspectFill;
            // Background and info stack share cell 0,0, so the header text sits on top of the
            // picture.
            topGrid.Children.Add(unitStatusBackground, 0, 0);

            var info = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start
            };
            topGrid.Children.Add(info, 0, 0);
            dateTime = json.dtt;
            // The header line reads as fault code, a colon, then the event date string, with the
            // event title below it.
            var titleAndTimeStack = TitleAndTimeStack(json.fc + " : " + dateTime, json.et);
            info.Children.Add(titleAndTimeStack);

            imageGrid = UIUtils.SimpleGridForViewStacking();
            // Centred on tablets only; OnSizeChanged also fixes the tablet grid at 500 units.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                imageGrid.HorizontalOptions = LayoutOptions.Center;
            }
            imageGrid.VerticalOptions = LayoutOptions.Start;
            imageGrid.Margin = new Thickness(0, 20, 0, 0);
            info.Children.Add(imageGrid);

            var unit = User.Instance.currentUnit;
            if(testUnit != null)
            {
                unit = testUnit;
            }

            UnitModelFamily model = unit.unitModelFamily;
            bool isDualFuel = unit.isDualFuel;
            faultCode = json.fc;
            faultTitle = json.et;
            faultEventID = json.eid;
            faultDescription = json.ed;
            // The picture and highlight geometry depend on model family, fault code and dual-fuel
            // flag together.
            FaultImageData faultData = JsonFaultImageDataHelper.GetFaultData(model, faultCode, isDualFuel);
            var imagePath = faultData.ImagePath;
            overviewImage = new OverviewImage(faultData);
            imageGrid.Children.Add(overviewImage, 0, 0);
            // Subscribed because highlight positions are computed from the grid's actual width,
            // which is only known after layout.
            SizeChanged += OnSizeChanged;

            detailType = faultData.detailImageType;
            // The detail image is also built for dot types, where OnSizeChanged hides it. For None
            // it stays null, and OnSizeChanged returns before any code that uses it.
            if (detailType != FaultImageDetailType.None)
            {
                detailImage = new DetailImage(faultData);
                detailImage.HorizontalOptions = LayoutOptions.Start;
                detailImage.VerticalOptions = LayoutOptions.Start;
                imageGrid.Children.Add(detailImage,0,0);
      
                detailStartX = faultData.StartX;
                detailStartY = faultData.StartY;
                detailEndX = faultData.EndX;
                detailEndY = faultData.EndY;

                // Starts invisible; ZoomInDetailImage reveals it with a blink.
                detailImage.Opacity = 0;
            }

            // The button appears only when the JSON supplies its text.
            if(json.sfbt != null)
            {
                var bottomButton = ButtonFactory.BottomButton(json.sfbt, OnServiceFormButtonPressed);
                bottomButton.VerticalOptions = LayoutOptions.Start;
                bottomButton.Margin = new Thickness(20, 20, 20, 15);
                Children.Add(bottomButton);
            }
        }


        void OnServiceFormButtonPressed(object sender, EventArgs args)
        {
            var form = new ServiceFormComposePage();
            var unit = User.Instance.currentUnit;
            form.PreFillOutForm(dateTime, unit.unitModel, unit.serialNumber, faultCode, faultEventID, faultTitle,faultDescription);

            RootPage.Instance.DisplayModalPage(form, true);
        }

        /// <summary>
        /// Runs on every size change and restarts the animations each time. The grid is kept square
        /// by giving it a height equal to its width, or 500 by 500 on tablets. Every highlight
        /// position is imageGridSize times a stored fraction.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs args)
        {
            double imageGridSize = imageGrid.Width;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                imageGridSize = 500;
                imageGrid.WidthRequest = imageGridSize;
            }

            imageGrid.HeightRequest = imageGridSize;
            
            if (detailType == FaultImageDetailType.None)
            {
                return;
            }

            // Dots are 170 units across and shifted back by half that (integer 85), so the
            // fraction marks the dot's centre. Example: on a 400 grid, StartX 0.5 gives 200 - 85 =
            // 115.
            int dotSize = 170;
            if (detailType == FaultImageDetailType.Dot || detailType == FaultImageDetailType.TwoDots)
            {
                if (dotView == null)
                {
                    dotView = new SkiaSharpDotView(dotSize, Colors.skRed);
                    imageGrid.Children.Add(dotView);
                }
                dotView.TranslationX = imageGridSize * detailStartX;
                dotView.TranslationY = imageGridSize * detailStartY;
                dotView.TranslationX -= dotSize / 2;
                dotView.TranslationY -= dotSize / 2;
                // Resetting scale and opacity lets each rerun replay the animation from a
                // full-size, invisible dot.
                dotView.Scale = 1;
                dotView.Opacity = 0;
                dotView.InvalidateSurface();
                detailImage.IsVisible = false;

                ZoomInDot();

                // The second dot uses the same placement at the end point and starts its animation
                // 500 ms after the first.
                if (detailType == FaultImageDetailType.TwoDots)
                {
                    if (dotView2 == null)
                    {
                        dotView2 = new SkiaSharpDotView(dotSize, Colors.skRed);
                        imageGrid.Children.Add(dotView2);
                    }
                    dotView2.TranslationX = imageGridSize * detailEndX;
                    dotView2.TranslationY = imageGridSize * detailEndY;
                    dotView2.TranslationX -= dotSize / 2;
                    dotView2.TranslationY -= dotSize / 2;
                    dotView2.Scale = 1;
                    dotView2.Opacity = 0;
                    dotView2.InvalidateSurface();

                    ZoomInDot2();
                }
            }
            else if (detailType == FaultImageDetailType.Rectangle)
            {
                // boxView and frameView are created together, so checking one covers both.
                if (frameView == null)
                {
                    
                    // A translucent black fill (alpha 75 of 255) dims the overview under the
                    // region; the frame is a translucent white outline.
                    boxView = new SkiaSharpBoxView(SKColor.FromHsv(0,0,0,75));
                    // Inserted rather than appended so these views are not drawn over the detail
                    // image added in the constructor. frameView, inserted second at the same
                    // index, ends up beneath boxView.
                    imageGrid.Children.Insert(1,boxView);
                    frameView = new SkiaSharpFrameView(SKColor.FromHsv(0,0,100,75),4);
                    imageGrid.Children.Insert(1, frameView);
                    boxView.Opacity = 0.0f;
                    frameView.Opacity = 0.0f;
                }

                // Both views sit at the start corner and span end minus start in each direction.
                boxView.TranslationX = imageGridSize * detailStartX;
                boxView.TranslationY = imageGridSize * detailStartY;
                frameView.TranslationX = imageGridSize * detailStartX;
                frameView.TranslationY = imageGridSize * detailStartY;

                float sizeX = detailEndX - detailStartX;
                float sizeY = detailEndY - detailStartY;
                boxView.WidthRequest = imageGridSize * sizeX;
                boxView.HeightRequest = imageGridSize * sizeY;
                frameView.WidthRequest = imageGridSize * sizeX;
                frameView.HeightRequest = imageGridSize * sizeY;
               
                frameView.InvalidateSurface();
                boxView.InvalidateSurface();

                // The detail image is sized so the region's longer side fills the grid and its
                // aspect is kept. Example: a region 0.2 wide by 0.1 tall on a 400 grid gives 400
                // by 200.
                float detailImageX;
                float detailImageY;
                if (sizeX > sizeY)
                {
                    float sizeRatio = sizeY / sizeX;
                    detailImageX = (float)imageGridSize;
                    detailImageY = (float)imageGridSize * sizeRatio;
                }
                else
                {
                    float sizeRatio = sizeX / sizeY;
                    detailImageX = (float)imageGridSize * sizeRatio;
                    detailImageY = (float)imageGridSize;
                }
                detailImage.WidthRequest = detailImageX;
                detailImage.HeightRequest = detailImageY;

                // Scaling by the longer side's fraction shrinks the detail image back onto the
                // rectangle. In the example, scale 0.2 turns 400 by 200 into 80 by 40, which is
                // exactly 400 × 0.2 by 400 × 0.1. Equal sides take the else branch above with
                // ratio 1 and keep scale sizeX.
                double realWidth = imageGridSize * sizeX;
                double realHeight = imageGridSize * sizeY;
                double scaleAmount = realWidth / imageGridSize;
                if (sizeY > sizeX)
                {
                    scaleAmount = realHeight / imageGridSize;
                }
                detailImage.InvalidateSurface();

                // Xamarin.Forms scales about the view's centre by default, so the unscaled image
                // is centred on the rectangle's centre. Example: a rectangle at (40, 120), 80 by
                // 40, has centre (80, 140), giving translation (80 - 200, 140 - 100) = (-120, 40).
                double detailImageStartX = frameView.TranslationX + (realWidth / 2);
                double detailImageStartY = frameView.TranslationY + (realHeight / 2);
                detailImageStartX -= detailImageX / 2;
                detailImageStartY -= detailImageY / 2;
              
                detailImage.Scale = scaleAmount;
                detailImage.TranslationX = detailImageStartX;
                detailImage.TranslationY = detailImageStartY;
                ZoomInDetailImage();
            }
        }
        /// <summary>
        /// The target centres the detail image along its shorter axis using the grid's measured
        /// size; ratio 0.5 on a 400-tall grid gives targetY 200 - 100 = 100. After half a second
        /// the image blinks three times in 75 ms steps, then the dimmed rectangle appears. After
        /// another wait, the image grows to scale 0.95 while moving to the target, and the overview
        /// fades to 0.25. As async void, callers do not wait for it, and a rerun from another size
        /// change overlaps a running one.
        /// </summary>
        async void ZoomInDetailImage()
        {
            double targetX = 0;
            double targetY = 0;
            float sizeX = detailEndX - detailStartX;
            float sizeY = detailEndY - detailStartY;
            if (sizeX > sizeY)
            {
                float sizeRatio = sizeY / sizeX;
                targetY = imageGrid.Height / 2;
                targetY -= imageGrid.Height * sizeRatio / 2;
            }
            else
            {
                float sizeRatio = sizeX / sizeY;
                targetX = imageGrid.Width / 2;
                targetX -= imageGrid.Width * sizeRatio / 2;

            }

            await Task.Delay(500);

            detailImage.Opacity = 0.0f;
            await Task.Delay(75);
            detailImage.Opacity = 1.0f;
            await Task.Delay(75);
            detailImage.Opacity = 0.0f;
            await Task.Delay(75);
            detailImage.Opacity = 1.0f;
            await Task.Delay(75);
            detailImage.Opacity = 0.0f;
            await Task.Delay(75);
            detailImage.Opacity = 1.0f;

            boxView.Opacity = 1.0f;
            frameView.Opacity = 1.0f;
            await Task.Delay(500);

            await Task.WhenAll(
                   detailImage.ScaleTo(0.95, 1250, Easing.CubicInOut),
                   detailImage.TranslateTo(targetX, targetY, 1250, Easing.CubicInOut),
                   overviewImage.FadeTo(0.25, 2000, Easing.CubicOut)
                   );
        }

        /// <summary>
        /// Waits 750 ms, then fades the dot in while shrinking it from scale 1 to 0.1, so it closes
        /// in on the fault point it was centred on above.
        /// </summary>
        async void ZoomInDot()
        {
            await Task.Delay(750);
            await Task.WhenAll(
                dotView.FadeTo(1, 750, Easing.CubicOut),
                dotView.ScaleTo(0.1, 1250, Easing.CubicOut)
            );
        }

        /// <summary>
        /// Same as ZoomInDot for the second dot, starting 500 ms later.
        /// </summary>
        async void ZoomInDot2()
        {
            await Task.Delay(1250);
            await Task.WhenAll(
                dotView2.FadeTo(1, 750, Easing.CubicOut),
                dotView2.ScaleTo(0.1, 1250, Easing.CubicOut)
            );
        }

        /// <summary>
        /// The dateTime parameter receives the whole header line built by the constructor, not only
        /// the date.
        /// </summary>
        StackLayout TitleAndTimeStack(string dateTime, string title, int eventTypeID = 1)
        {
            StackLayout titleAndTimeLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(20, 25, 0, 0),
                Spacing = 8,
                Children =
                {
                    new Image
                    {
                        VerticalOptions = LayoutOptions.Start,
                        Source = ImageFactory.EventHexIconImageName(1)
                    },
                    new StackLayout
                    {
                        Spacing = 0,
                        Children =
                        {
                            LabelFactory.GetLabel
                            (
                                text: dateTime,
                                fontSize: 15,
                                color: Colors.textWhite,
                                customFont: CustomFont.Helvetica_55_Roman
                            ),
                            LabelFactory.GetLabel
                            (
                                text: title,
                                fontSize: 22,
                                color: Colors.textWhite,
                                customFont: CustomFont.Helvetica_55_Roman
                            )
                        }
                    }
                }
            };
            return titleAndTimeLayout;
        }
    }

    /// <summary>
    /// Grid that shows the fault's picture stretched to its full canvas size. The bitmap is read
    /// from an embedded resource named by ImagePath. If the resource is missing or cannot be
    /// decoded, no canvas is added and the grid stays empty.
    /// </summary>
    public class OverviewImage : Grid
    {
        SKCanvasView imageCanvas;
        string imagePath;
        SKBitmap bitmap;
        Rectangle rectRatios;
        FaultImageDetailType detailImageType;

        public OverviewImage(FaultImageData imageData)
        {
            UIUtils.AddSimpleGridDefinitionsForViewStacking(this);
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            rectRatios = imageData.ImageStartEndRatios();
            detailImageType = imageData.detailImageType;

            imagePath = imageData.ImagePath;
            // Resources are looked up in the assembly that defines this class.
            var assembly = System.Reflection.IntrospectionExtensions.GetTypeInfo(GetType()).Assembly;
            using (var stream = assembly.GetManifestResourceStream(imagePath))
            {
				if (stream != null)
				{
					bitmap = SKBitmap.Decode(stream);
				}
            }
            if (bitmap != null)
            {
                imageCanvas = new SKCanvasView();
                imageCanvas.PaintSurface += OnCanvasViewPaintSurface;
                Children.Add(imageCanvas, 0, 0);
            }
        }

        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear();

            // Drawing into the canvas's full pixel size stretches the bitmap, so its aspect
            // follows the view's, which OnSizeChanged keeps square.
            canvas.DrawBitmap(bitmap, new SKRect(0, 0, info.Width, info.Height));
        }
    }

    /// <summary>
    /// Canvas view that shows only the fault region of the same picture, enlarged to fill its
    /// height and outlined in white.
    /// </summary>
    public class DetailImage : SKCanvasView
    {
        SKBitmap bitmap;
        float StartX;
        float StartY;
        float EndX;
        float EndY;

        public DetailImage(FaultImageData imageData)
        {
            PaintSurface += OnCanvasViewPaintSurface;

            StartX = imageData.StartX;
            StartY = imageData.StartY;
            EndX = imageData.EndX;
            EndY = imageData.EndY;

            var imagePath = imageData.ImagePath;
            var assembly = System.Reflection.IntrospectionExtensions.GetTypeInfo(GetType()).Assembly;
            using (var stream = assembly.GetManifestResourceStream(imagePath))
            {
                bitmap = SKBitmap.Decode(stream);
            }
            // The red background shows wherever the drawn region does not cover the view.
            BackgroundColor = Colors.red;
        }

        /// <summary>
        /// Example: a 1000 by 800 bitmap with region x 0.2 to 0.4 and y 0.25 to 0.5 gives a 200 by
        /// 200 crop at (200, 200). On a 300-pixel-tall canvas the scale is 300 / 200 = 1.5, so
        /// bitmap pixel (200, 200) lands at the canvas origin. Only the height sets the scale, so
        /// on a canvas wider than the scaled region nothing is drawn to the right of it.
        /// </summary>
        void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo info = args.Info;
            SKCanvas canvas = args.Surface.Canvas;

            canvas.Clear();

            int imageWidth = bitmap.Width;
            int imageHeight = bitmap.Height;

            //Get our start and stop for x and y percentages from the image data
            float startX = StartX;         
            float startY = StartY;
            float endX = EndX;
            float endY = EndY;

            //Calculate the difference between the start and the end
            float betweenX = endX - startX;
            float betweenY = endY - startY;

            //"Size" is the final dimensions of our subsection of the image
            float sizeX = imageWidth * betweenX;
            float sizeY = imageHeight * betweenY;

            //From the center of our image, draw out the start and endpoints to calculate our cropRect
            float cropStartX = info.Width / 2;
            cropStartX -= sizeX / 2;
            float cropStartY = info.Height / 2;
            cropStartY -= sizeY / 2;
            
            SKRect cropRect = new SKRect(cropStartX,cropStartY,cropStartX+sizeX,cropStartY+sizeY);

            //Calculate where the x and y points are relative to our finished image dimensions
            cropStartX = imageWidth * startX;
            cropStartY = imageHeight * startY;

            //Recreate our rect to match where the original image is cropped
            cropRect = new SKRect(cropStartX,cropStartY,cropStartX+sizeX,cropStartY+sizeY);

            //Zoom our image in proportional to the height of the cropRect
            canvas.Scale(info.Height / cropRect.Height);

            //Move our cropRect (offset from 0,0) to align with the origin/root
            canvas. Translate(-cropRect.Left,-cropRect.Top);

            //Cut off any portion of the image that is outside our cropRect
            canvas.ClipRect(cropRect, SKClipOperation.Intersect);

            //Create a final rectangle to declare what we are drawing from
            //This is our original image section
            SKRect sourceRect = new SKRect(0, 0, imageWidth, imageHeight);

            // A destination the size of the bitmap at the origin maps bitmap pixels one to one
            // onto the transformed canvas, so the crop coordinates line up.
            canvas.DrawBitmap(bitmap, sourceRect);

            var drawLinePaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 8,
                Color = SKColors.White
            };

            // Drawn while the clip is active, so only the inner half of the 8-unit stroke shows.
            // Under the scale, its on-screen width grows with the zoom.
            canvas.DrawRect(cropRect,drawLinePaint);
        }
    }
}
