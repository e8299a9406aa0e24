/*
 * A WPF Image that plays an animated GIF. Init shows a frozen BitmapImage right away and also
 * loads a System.Drawing bitmap for ImageAnimator to step through. The animator calls back on its
 * own thread, and each callback is queued to the dispatcher. There the current frame is turned
 * into a GDI bitmap, wrapped as a BitmapSource and the handle deleted. Dispose stops the animation
 * and releases the bitmap.
 */
using System.Drawing;
using System.Windows.Controls;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Threading;
using Media = System.Windows.Media;
using Drawing = System.Drawing;
using System.Windows;
using System;

namespace BelraRio.Controls
{
	/// <summary>
	/// GifImage
	/// </summary>
    public class GifImage:System.Windows.Controls.Image,IDisposable
    {
        private delegate void OnFrameChangedDelegate();
        bool disposed;
        public GifImage()
            : base()
        { }
        /// <summary>
        /// Init loads the file twice: once as a WPF image for the first display and size, and once
        /// as a GDI+ bitmap for the frames.
        /// </summary>
        Drawing.Bitmap bitmap; public void Init(string fileName)
        {
            // The Uri constructor needs an absolute path or URI; a relative string throws.
            BitmapImage source = new BitmapImage(new System.Uri(fileName));
            if (source.CanFreeze)
            { source.Freeze(); }
            this.Source = source;
            this.Width = source.Width;
            this.Height = source.Height;
            bitmap = new Drawing.Bitmap(fileName);
            // Only multi-frame images animate; a still image keeps the BitmapImage as its source.
            if (ImageAnimator.CanAnimate(bitmap))
            { ImageAnimator.Animate(bitmap, new EventHandler(OnFrameChanged)); }
        }
        public void Dispose()
        { Dispose(true); GC.SuppressFinalize(this); }
        void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.Source = null;
                    if (bitmap != null)
                    {
                        if (ImageAnimator.CanAnimate(bitmap))
                        {
                            // A new delegate over the same method and instance compares equal, so
                            // this removes the handler added in Init.
                            ImageAnimator.StopAnimate(bitmap, new EventHandler(this.OnFrameChanged));
                        }
                        bitmap.Dispose();
                        bitmap = null;
                    }
                }
                disposed = true;
            }
        }
        void OnFrameChanged(object sender, EventArgs e)
        {
            // The callback runs off the UI thread, and the control may only be changed on its
            // dispatcher, so the frame update is queued there.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new OnFrameChangedDelegate(OnFrameChanged));
        }
        void OnFrameChanged()
        {
            try
            {  if (bitmap != null)
                {         
                        // Moves the bitmap's active frame to the one that is due now.
                        ImageAnimator.UpdateFrames(bitmap);
                        if (Source != null)
                        {
                            Source = null;
                        }
                        // GetHbitmap creates a GDI object that is not released automatically, so
                        // it is deleted once the BitmapSource has been created.
                        IntPtr hIntPtr = bitmap.GetHbitmap();
                        Source =
                            Imaging.CreateBitmapSourceFromHBitmap(
                            hIntPtr,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions());
                        InvalidateVisual();
                        if (Source.CanFreeze)
                        {
                            Source.Freeze();
                        }
                        Win32.DeleteObject(hIntPtr);
                  }
            }
            catch (Exception)
            {
                // On any failure the animator stops, so no further frame callbacks arrive.
                ImageAnimator.StopAnimate(this.bitmap, new EventHandler(this.OnFrameChanged));
            }
        }
    }
}
