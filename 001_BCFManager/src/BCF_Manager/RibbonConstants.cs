/*
 * Ribbon tab and panel names used to locate the add-in's buttons.
 */
namespace BCF_Manager
{
    public class RibbonConstants
    {
        public const string Tab = "JaltaTra";
        public const string Panel = "BCF Manager";
    }
}
