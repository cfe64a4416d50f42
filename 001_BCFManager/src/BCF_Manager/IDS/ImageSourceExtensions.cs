using System.Drawing;
using System.Windows.Media;
using BitmapImaging;

namespace BCF_Manager
{
    internal static class ImageSourceExtensions
    {
        /// <summary>The bitmap as a WPF image (the IDS palette's icons).</summary>
        public static ImageSource ToImageSource(this Bitmap bitmap) => BitmapSourceConverter.ToImageSource(bitmap);
    }
}
