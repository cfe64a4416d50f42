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
    internal enum BC_IssueStatus : uint
    {
        IssueStatusActive = 0,
        IssueStatusResolved,
        IssueStatusClosed
    }

    /// <summary>Favourite sets: 0 red, 1 yellow, 2 green.</summary>
    internal enum BC_FavoriteSet : uint
    {
        FavoritesSetRed = 0,
        FavoritesSetYellow,
        FavoritesSetGreen
    }
}
