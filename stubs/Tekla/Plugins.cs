// Stand-in for the Tekla host's model plug-in API (Tekla.Structures.Plugins): the base class a
// plug-in derives from and the attributes that name it, its dialog and its stored fields.
using System;
using System.Collections.Generic;

namespace Tekla.Structures.Plugins
{
    public abstract class PluginBase : MarshalByRefObject
    {
        /// <summary>One input (points or objects) the plug-in depends on.</summary>
        public class InputDefinition : MarshalByRefObject
        {
        }

        public abstract List<InputDefinition> DefineInput();

        public abstract bool Run(List<InputDefinition> Input);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string Name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginUserInterfaceAttribute : Attribute
    {
        public PluginUserInterfaceAttribute(string Description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StructuresFieldAttribute : Attribute
    {
        public StructuresFieldAttribute(string AttributeName)
        {
        }
    }
}
