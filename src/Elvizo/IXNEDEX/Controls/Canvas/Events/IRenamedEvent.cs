namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    /// <summary>
    /// This event indicates that the implementor's has been renamed.
    /// </summary>
    public interface IRenamedEvent
    {
        /// <summary>
        /// The old name before the rename.
        /// </summary>
        string OldName { get; }

        /// <summary>
        /// The new name after the rename.
        /// </summary>
        string NewName { get; }
    }
}
