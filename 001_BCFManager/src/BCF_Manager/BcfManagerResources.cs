namespace BCF_Manager
{
    /// <summary>
    /// Inside namespace BCF_Manager the name BcfManagerResources binds to this class, not to the
    /// global namespace; its Resources are the same as global::BcfManagerResources.Resources.
    /// </summary>
    internal static class BcfManagerResources
    {
        /// <summary>
        /// Scales a size in pixels at 96 DPI to the screen; fractions are cut (8 gives 12 at 150 %).
        /// </summary>
        internal static int SCALE(int size) => (int)(size * IconHelper.GetResizeScale());

        internal class Resources : global::BcfManagerResources.Resources { }
    }
}
