// Stand-ins for namespaces of the maker's shared library that the code imports without using a
// member (DlgIssue, DlgMain, IDSPaletteView); DlgMain's alias names Page.
namespace PRIVIVEX.Diagnostics { internal static class NamespaceHolder { } }
namespace PRIVIVEX.Constants { internal static class NamespaceHolder { } }
namespace PRIVIVEX.AppearanceManager { public class Page { } }
