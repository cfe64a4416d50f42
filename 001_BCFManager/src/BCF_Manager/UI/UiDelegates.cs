/*
 * Declares the handler signatures the UI uses for issue status, owner and comment snapshot events,
 * plus one internal delegate that takes a comment and returns a bool.
 */
namespace BCF_Manager
{
    public delegate void ChangeIssueStatusEventHandler(object sender, ChangeIssueStatusEventArgs e);
    public delegate void ChangeIssueOwnerEventHandler(object sender, ChangeIssueOwnerEventArgs e);
    public delegate void EditCommentTakeSnapshotEventHandler(object sender, EditCommentTakeSnapshotEventArgs e);
    public delegate void EditCommentShowLargeSnapshotEventHandler(object sender, EditCommentShowLargeSnapshotEventArgs e);
    internal delegate bool ReplaceCommentSnapshotDelegate(BC_Comment comment);
}
