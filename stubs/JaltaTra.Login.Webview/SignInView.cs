// Stand-in for the maker's sign-in web view, which DlgMain loads from its folder at start-up
// (the DlgMain constructor, LoadDllFromFolder). There is no web view here; the plug-in's managed
// code calls no member of it, so the stand-in holds none.
