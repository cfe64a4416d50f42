/*
 * Holds the plugin's attributes, each field bound to the attribute named in its StructuresField.
 */
using Tekla.Structures.Plugins;

namespace BCFManager
{
    public class BCFManagerData
    {
        [StructuresField("text")]
        public string Text;

        [StructuresField("color")]
        public int Color;

        [StructuresField("angle")]
        public double Angle = 0;
    }
}
