/*
 * Declares the avatar image format enum and the quick-comment event handler signature.
 */
using BCF_Manager;

public enum AvatarType
{
    /// <summary>
    /// Unknown is 0, so it is the default value of an unset AvatarType.
    /// </summary>
    Unknown,
    SVG,
    PNG
}

namespace BCF_Manager
{
    public delegate void AddQuickCommentEventHandler(object sender, AddQuickCommentEventArgs args);
}
