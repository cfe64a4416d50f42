// Stand-in for the AutoCAD host's application and documents (Autodesk.AutoCAD.ApplicationServices,
// .Core): the active document's command line, as far as the plug-in calls it. The host's command
// line itself is not rebuilt.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        /// <summary>The host runs the string as typed on its command line, which is not rebuilt here.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
        }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>True while no command is running in the host.</summary>
        public static bool IsQuiescent { get; } = true;
    }
}
