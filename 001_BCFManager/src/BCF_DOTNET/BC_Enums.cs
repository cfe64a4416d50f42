namespace BCF_DOTNET
{
    internal enum BC_Operation
    {
        operationProjectCreateIssue = 0,
        operationProjectActionSave,
        operationIssueActionEdit,
        operationIssueActionApprove,
        operationIssueActionDisapprove,
        operationIssueChangeTitle,
        operationIssueChangeDescription,
        operationIssueChangeStatus,
        operationIssueChangeType,
        operationIssueChangeVisibility,
        operationIssueChangeCustomSelectField1,
        operationIssueChangeCustomSelectField2,
        operationIssueChangeCustomTextField1,
        operationIssueChangeCustomTextField2,
        operationIssueCreateComment,
        operationIssueCreateApprover,
        operationIssueRemoveApprover,
        operationIssueCreateNotifiedUser,
        operationIssueRemoveNotifiedUser,
        operationIssueCreateFavoritesSet,
        operationCommentActionEdit
    }

    /// <summary>Values as BC_Issue.GetStatus returns them: 0 active, 1 resolved, 2 closed.</summary>
    internal static class BC_IssueStatus
    {
        // Constants rather than an enum: the callers compare them with GetStatus()'s uint, switch
        // on them and pass them on as uint.
        public const uint IssueStatusActive = 0;
        public const uint IssueStatusResolved = 1;
        public const uint IssueStatusClosed = 2;
    }

    /// <summary>Favourite sets: 0 red, 1 yellow, 2 green.</summary>
    internal enum BC_FavoriteSet : uint
    {
        FavoritesSetRed = 0,
        FavoritesSetYellow,
        FavoritesSetGreen
    }
}
