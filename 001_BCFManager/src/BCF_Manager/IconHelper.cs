using System;
using System.Drawing;

namespace BCF_Manager
{
    /// <summary>
    /// Display scaling of sizes and icons. Icons come in 16, 20, 24 and 32 pixels and are read from
    /// the resources as name + "_" + size, the size fitting the screen DPI.
    /// </summary>
    internal static class IconHelper
    {
        private static readonly int[] IconSizes = { 16, 20, 24, 32 };

        // Screen DPI relative to 96, e.g. 1.25 at 120 DPI and 1.5 at 144 DPI.
        private static readonly float ResizeScale = ReadResizeScale();

        private static float ReadResizeScale()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / WindowsNative.DEFAULT_DPI_FLOAT;
            }
        }

        internal static float GetResizeScale() => ResizeScale;

        /// <summary>
        /// The largest icon size not above 16 pixels scaled to the screen (16 at 96 DPI, 20 at 120, 24 at 144).
        /// </summary>
        internal static int GetSmallIconSize()
        {
            int size = IconSizes[0];
            foreach (int s in IconSizes)
            {
                if (s <= 16 * ResizeScale)
                    size = s;
            }
            return size;
        }

        internal static Size GetSmallIconSizeAsSize()
        {
            int size = GetSmallIconSize();
            return new Size(size, size);
        }

        internal static Image GetIconWithSuffix(string name) =>
            (Image)global::BcfManagerResources.Resources.ResourceManager.GetObject(name + "_" + GetSmallIconSize());

        internal static void SetupDpiIcons(IconButton[] buttons)
        {
            foreach (IconButton b in buttons)
                b.control.Image = GetIconWithSuffix(b.iconName);
        }

        internal static void SetupDpiToolStripIcons(IconToolStripButton[] buttons)
        {
            foreach (IconToolStripButton b in buttons)
                b.control.Image = GetIconWithSuffix(b.iconName);
        }

        internal static void SetupDpiToolStripSplitIcons(IconToolStripSplitButton[] buttons)
        {
            foreach (IconToolStripSplitButton b in buttons)
                b.control.Image = GetIconWithSuffix(b.iconName);
        }

        internal static void SetupDpiToolStripDropDownIcons(IconToolStripDropDownButton[] buttons)
        {
            foreach (IconToolStripDropDownButton b in buttons)
                b.control.Image = GetIconWithSuffix(b.iconName);
        }

        internal static void SetupDpiToolStripMenuItems(IconToolStripMenuItem[] items)
        {
            foreach (IconToolStripMenuItem i in items)
                i.control.Image = GetIconWithSuffix(i.iconName);
        }
    }
}
