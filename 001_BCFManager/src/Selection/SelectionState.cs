/*
 * Describes how much of a set is selected: none, some or all.
 */
namespace Selection
{
    internal enum SelectionState
    {
        SelectedNone,
        SelectedMixed,
        SelectedAll
    }
}
