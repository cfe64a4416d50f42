using System.Drawing;
using System.Windows.Interop;

namespace BitmapImaging
{
    internal static class BitmapSourceConverter
    {
        /// <summary>
        /// Gets a WPF image from a bitmap
        /// </summary>
        public static System.Windows.Media.ImageSource ToImageSource(object obj)
        {
            // The bitmap is copied into a new GDI handle, and this code never releases that
            // handle.
            return Imaging.CreateBitmapSourceFromHBitmap(((Bitmap)obj).GetHbitmap(),
                System.IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                null);
        }
    }
}
