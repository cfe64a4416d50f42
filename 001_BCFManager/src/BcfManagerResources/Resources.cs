// Stands in for the image resources, which the first commit lacks: one property per name the code
// reads, all answered by PlaceholderResourceManager with blank art.
using System.Drawing;
using System.Resources;

namespace BcfManagerResources
{
    /// <summary>
    /// Every property goes through ResourceManager.GetObject, which builds a new object on each
    /// read, so each caller gets its own instance.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created once with the class; every property below reads through it, so each name must be
        /// one its GetObject accepts.
        /// </summary>
        internal static ResourceManager ResourceManager { get; } = new PlaceholderResourceManager();

        /// <summary>
        /// A name the manager does not recognize gives null here rather than an exception.
        /// </summary>
        private static Bitmap Image(string name) => (Bitmap)ResourceManager.GetObject(name);

        /// <summary>
        /// The one name answered with an Icon instead of a bitmap: a 16x16 blank icon built in
        /// memory.
        /// </summary>
        internal static Icon Icon => (Icon)ResourceManager.GetObject("Icon");

        /// <summary>
        /// Sized names end in _&lt;pixels&gt;; e.g. Favorites_G_16 splits at its last underscore
        /// into the family Favorites_G and size 16, giving a 16x16 bitmap.
        /// </summary>
        internal static Bitmap Favorites_G_16 => Image("Favorites_G_16");
        internal static Bitmap Favorites_R_16 => Image("Favorites_R_16");
        internal static Bitmap Favorites_Y_16 => Image("Favorites_Y_16");
        /// <summary>
        /// Only the last underscore marks the size, so a family whose name has underscores of its
        /// own still works: IDS_ModelSelection_Button_Gray_20 gives a 20x20 image.
        /// </summary>
        internal static Bitmap IDS_ModelSelection_Button_20 => Image("IDS_ModelSelection_Button_20");
        internal static Bitmap IDS_ModelSelection_Button_Gray_20 => Image("IDS_ModelSelection_Button_Gray_20");
        internal static Bitmap IDS_Palette_Button_16 => Image("IDS_Palette_Button_16");
        internal static Bitmap Icon_Add_16 => Image("Icon_Add_16");
        internal static Bitmap Icon_ArrowDown_16 => Image("Icon_ArrowDown_16");
        internal static Bitmap Icon_ArrowRight_16 => Image("Icon_ArrowRight_16");
        internal static Bitmap Icon_BC_16 => Image("Icon_BC_16");
        internal static Bitmap Icon_Boundingbox_16 => Image("Icon_Boundingbox_16");
        internal static Bitmap Icon_Camera_16 => Image("Icon_Camera_16");
        /// <summary>
        /// No size suffix: the size comes from the fixed-name table, 16 pixels here.
        /// </summary>
        internal static Bitmap Icon_Check_Sign => Image("Icon_Check_Sign");
        internal static Bitmap Icon_CloudOffline_16 => Image("Icon_CloudOffline_16");
        internal static Bitmap Icon_CloudOffline_24 => Image("Icon_CloudOffline_24");
        internal static Bitmap Icon_CloudOnline_24 => Image("Icon_CloudOnline_24");
        internal static Bitmap Icon_Delete_16 => Image("Icon_Delete_16");
        internal static Bitmap Icon_Edit_16 => Image("Icon_Edit_16");
        internal static Bitmap Icon_Error_16 => Image("Icon_Error_16");
        internal static Bitmap Icon_Filter_16 => Image("Icon_Filter_16");
        internal static Bitmap Icon_Help_16 => Image("Icon_Help_16");
        internal static Bitmap Icon_Import_16 => Image("Icon_Import_16");
        internal static Bitmap Icon_Info_16 => Image("Icon_Info_16");
        internal static Bitmap Icon_InfoViewpoint_16 => Image("Icon_InfoViewpoint_16");
        internal static Bitmap Icon_LargeImage_16 => Image("Icon_LargeImage_16");
        internal static Bitmap Icon_ListView_16 => Image("Icon_ListView_16");
        internal static Bitmap Icon_Minus_Sign => Image("Icon_Minus_Sign");
        internal static Bitmap Icon_Misc_16 => Image("Icon_Misc_16");
        internal static Bitmap Icon_New_16 => Image("Icon_New_16");
        internal static Bitmap Icon_Open_16 => Image("Icon_Open_16");
        internal static Bitmap Icon_OpenImage_16 => Image("Icon_OpenImage_16");
        internal static Bitmap Icon_OverrideIssueVP_16 => Image("Icon_OverrideIssueVP_16");
        internal static Bitmap Icon_Paste_16 => Image("Icon_Paste_16");
        internal static Bitmap Icon_Refresh2_16 => Image("Icon_Refresh2_16");
        internal static Bitmap Icon_Remove_16 => Image("Icon_Remove_16");
        internal static Bitmap Icon_Save_16 => Image("Icon_Save_16");
        internal static Bitmap Icon_Settings_16 => Image("Icon_Settings_16");
        internal static Bitmap Icon_TileView_Large_16 => Image("Icon_TileView_Large_16");
        internal static Bitmap Icon_TileView_Medium_16 => Image("Icon_TileView_Medium_16");
        internal static Bitmap Icon_TileView_Small_16 => Image("Icon_TileView_Small_16");
        internal static Bitmap Icon_UpdateAvailable_16 => Image("Icon_UpdateAvailable_16");
        internal static Bitmap Icon_ZoomTo_16 => Image("Icon_ZoomTo_16");
        /// <summary>
        /// This and the next two names come from the fixed-name table at 128 pixels each.
        /// </summary>
        internal static Bitmap Image_CommentTileEmpty => Image("Image_CommentTileEmpty");
        internal static Bitmap Image_IssueTileEmpty => Image("Image_IssueTileEmpty");
        internal static Bitmap JaltaTra_logo => Image("JaltaTra_logo");
    }
}
