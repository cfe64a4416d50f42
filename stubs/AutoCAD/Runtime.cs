// Stand-in for the AutoCAD host's add-in runtime (Autodesk.AutoCAD.Runtime): the interface an
// add-in's start-up class implements and the attribute that names a command.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
        }
    }
}
