/*
 * An image that shows an icon for an attachment type and can blink to draw attention. ShowImage
 * picks a relative image path from a fixed set of type names. Highlight animates the image's own
 * opacity.
 */
namespace BelraRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// BubbleControl.xaml 的交互逻辑
    /// </summary>
    public partial class BubbleControl : Image
    {
        public BubbleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only "File", "Link", "Slide" and "Sound" match, case-sensitively; for any other type the
        /// current Source is kept.
        /// </summary>
        public void ShowImage(string type)
        {
            string source = string.Empty;
            switch (type)
            {
                case "File":
                    source = @"Images\File.png";
                    break;
                case "Link":
                    source = @"Images\Link.png";
                    break;
                case "Slide":
                    source = @"Images\Slide.png";
                    break;
                case "Sound":
                    source = @"Images\Sound.png";
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(source))
            {
                Source = new BitmapImage(new Uri(source, UriKind.Relative));
                // Freezing makes the bitmap read-only, so it can be shared across threads.
                if (Source.CanFreeze)
                {
                    Source.Freeze();
                }
            }
        }

        /// <summary>
        /// The six key frames have no explicit times, so they are spaced evenly over 1.5 seconds,
        /// one every 0.25 s. Opacity goes 0,1,0,1,0,1 for three blinks, and the final value 1 is
        /// held when the animation ends.
        /// </summary>
        public void Highlight()
        {
            var animation = new DoubleAnimationUsingKeyFrames();
            animation.Duration = TimeSpan.FromSeconds(1.5);
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(0));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(1));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(0));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(1));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(0));
            animation.KeyFrames.Add(new LinearDoubleKeyFrame(1));
            BeginAnimation(OpacityProperty, animation);
        }
    }
}
