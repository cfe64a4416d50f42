// Names the callers use for classes the project holds under another name.
global using NativeMethods = BCF_Manager.WindowsNative;
global using DlgResolveError = IssueResolution.IssueConflictDialog;
global using SelectedState = Selection.SelectionState;
global using UiStrings = BCF_Manager.Globals;
global using IssueFilterView = FormHelpers.IssueFilterForm;
