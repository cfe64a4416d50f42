// Stands in for the compiled image resources, which the first commit lacks: every image name the
// code reads answers with a plain placeholder bitmap (a light grey square with a 1-pixel border, so
// buttons stay visible), "Icon" with a blank icon, so every screen can open. Other names answer
// null, as a ResourceManager does for a name it lacks.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace BcfManagerResources
{
    internal sealed class PlaceholderResourceManager : ResourceManager
    {
        // Image families, read as <name>_<size in pixels>, e.g. Icon_Add_16 (IconHelper picks the size).
        private static readonly HashSet<string> SizedNames = new HashSet<string>
        {
            "Favorites_G", "Favorites_R", "Favorites_Y", "Favorites_RY", "Favorites_RG", "Favorites_YG", "Favorites_RYG",
            "Favorites_G_GW", "Favorites_R_GW", "Favorites_Y_GW", "Favorites_RY_GW", "Favorites_RG_GW", "Favorites_YG_GW", "Favorites_RYG_GW",
            "Favorites_G_Selected", "Favorites_R_Selected", "Favorites_Y_Selected",
            "IDS_ModelSelection_Button", "IDS_ModelSelection_Button_Gray", "IDS_Palette_Button",
            "Icon_Add", "Icon_ArrowDown", "Icon_ArrowRight", "Icon_BC", "Icon_Boundingbox", "Icon_Camera", "Icon_Check",
            "Icon_CloudOffline", "Icon_CloudOnline", "Icon_Delete", "Icon_Edit", "Icon_Error", "Icon_Filter", "Icon_Help",
            "Icon_Hold", "Icon_Import", "Icon_Info", "Icon_InfoViewpoint", "Icon_LargeImage", "Icon_ListView", "Icon_Misc",
            "Icon_New", "Icon_Open", "Icon_OpenImage", "Icon_OverrideIssueVP", "Icon_Paste", "Icon_PublishNow",
            "Icon_Refresh2", "Icon_Refresh3", "Icon_Reload", "Icon_Remove", "Icon_Save", "Icon_Settings",
            "Icon_TileView_Large", "Icon_TileView_Medium", "Icon_TileView_Small", "Icon_UpdateAvailable", "Icon_ViewInBC",
            "Icon_ZoomTo", "MainDialog_SyncSmall", "NewIssue_Update", "Radio_Dot",
        };

        // Names without a size suffix, with the size of their placeholder.
        private static readonly Dictionary<string, int> FixedNames = new Dictionary<string, int>
        {
            { "Icon_Check_Sign", 16 }, { "Icon_Minus_Sign", 16 },
            { "Image_CommentTileEmpty", 128 }, { "Image_IssueTileEmpty", 128 }, { "JaltaTra_logo", 128 },
        };

        public override object GetObject(string name) => GetObject(name, null);

        public override object GetObject(string name, CultureInfo culture)
        {
            if (name == "Icon")
                return BlankIcon();

            int size;
            if (!FixedNames.TryGetValue(name, out size))
            {
                int cut = name.LastIndexOf('_');
                if (cut < 0 || !int.TryParse(name.Substring(cut + 1), out size) || !SizedNames.Contains(name.Substring(0, cut)))
                    return null;
            }
            var bitmap = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Gainsboro);
                g.DrawRectangle(Pens.Gray, 0, 0, size - 1, size - 1);
            }
            return bitmap;
        }

        // An .ico file holding one 16x16 32-bit image whose pixels and mask are all zero.
        private static Icon BlankIcon()
        {
            const int n = 16, pixels = n * n * 4, mask = n * 4;   // mask rows: 1 bit per pixel, padded to 4 bytes
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write((short)0); w.Write((short)1); w.Write((short)1);                // file header: icon, 1 image
            w.Write((byte)n); w.Write((byte)n); w.Write((short)0);                  // entry: width, height, no palette
            w.Write((short)1); w.Write((short)32); w.Write(40 + pixels + mask); w.Write(22); // planes, bits, bytes, offset
            w.Write(40); w.Write(n); w.Write(2 * n); w.Write((short)1); w.Write((short)32);  // bitmap header (height counts the mask)
            w.Write(new byte[24 + pixels + mask]);                                  // rest of the header, pixels, mask
            stream.Position = 0;
            return new Icon(stream);
        }
    }
}
