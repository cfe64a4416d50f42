// Stand-in for the maker's sign-in library, which DlgMain loads from its folder at start-up
// (the DlgMain constructor, LoadDllFromFolder). The sign-in service is not rebuilt; the plug-in's
// managed code calls no member of it, so the stand-in holds none.
