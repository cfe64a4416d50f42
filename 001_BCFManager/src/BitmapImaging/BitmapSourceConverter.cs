using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace BitmapImaging
{
    internal static class BitmapSourceConverter
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);

        /// <summary>
        /// Gets a WPF image from a bitmap
        /// </summary>
        public static System.Windows.Media.ImageSource ToImageSource(object obj)
        {
            // The bitmap is copied into a new GDI handle, which is released once the
            // image has been created.
            System.IntPtr hBitmap = ((Bitmap)obj).GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                    System.IntPtr.Zero,
                    System.Windows.Int32Rect.Empty,
                    null);
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }
    }
}
