/*
 * Pairs a display name with a tag string, and ToString returns the name for list controls.
 */
using System;

namespace BCF_Manager
{
    class ListItem
    {
        public String Name;
        public String Tag;

        public ListItem(string name, string tag)
        {
            this.Name = name;
            this.Tag = tag;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
