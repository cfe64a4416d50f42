using System;

namespace BCF_Manager
{
    /// <summary>The part of the main window that has the focus; DlgMain tests "!= 0" for the comments.</summary>
    public enum ActiveSection
    {
        IssuesSection,
        CommentsSection
    }

    public enum ContextMenuStatusCommand
    {
        ResolveNow,
        ResolveAndCloseNow,
        CloseNow,
        ReactivateNow,
        ReopenNow
    }

    public enum ContextMenuFavoritesCommand
    {
        SetRedFavorites,
        SetYellowFavorites,
        SetGreenFavorites
    }

    public enum ApprovalCommand
    {
        Approve,
        Disapprove
    }

    /// <summary>Values match Globals.iTileSize (0, 1, 2).</summary>
    public enum TileViewSize
    {
        Small,
        Medium,
        Large
    }

    /// <summary>Stored by name in the settings.</summary>
    public enum ViewpointCaptureMode
    {
        LinkObjects,
        CaptureOrPasteImage,
        OpenImage
    }

    /// <summary>Stored as a number in the model's project settings.</summary>
    public enum ViewpointCreationMode
    {
        OriginalCoordinateBase,
        SharedCoordinateBase,
        SurveyPointBase,
        ProjectBasePointBase
    }

    /// <summary>Stored by name in the settings.</summary>
    public enum ZoomToMode
    {
        QuickZoom,
        SmartZoom,
        FullZoom
    }

    public enum ZoomToError
    {
        NO_ERROR,
        ERROR_SETTING_ORIENTATION
    }

    /// <summary>Requests posted from the modeless window to the host's external event.</summary>
    public enum RequestId
    {
        None,
        ZoomTo,
        SetBoundingBox,
        SetBoundingBox_KeepView
    }

    /// <summary>Flags of the Windows error mode (kernel32 GetErrorMode/SetErrorMode).</summary>
    [Flags]
    public enum ErrorModes : uint
    {
        SEM_FAILCRITICALERRORS = 0x0001
    }

    /// <summary>Deadline filter of a stored favourite; the stored number is cast to it as is.</summary>
    public enum DeadlineFilterEnum
    {
    }
}
