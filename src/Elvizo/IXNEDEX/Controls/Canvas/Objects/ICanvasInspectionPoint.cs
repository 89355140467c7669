namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// A marker pinned to one end of a link, where the data passing through the link is inspected.
    /// </summary>
    public interface ICanvasInspectionPoint : ICanvasObject
    {
        /// <summary>
        /// Pins the marker to the input or output end of a link.
        /// </summary>
        void Move(ICanvasLink newLink, bool newIsInputChannel);

        /// <summary>
        /// True if the marker is pinned to the given end of the given link.
        /// </summary>
        bool IsSamePosition(ICanvasLink link, bool isLinkInput);

        /// <summary>
        /// True if the marker is pinned to the given link, at either end.
        /// </summary>
        bool IsSameChannel(ICanvasLink link);

        /// <summary>
        /// Places the marker again on its link, after the link has changed.
        /// </summary>
        void UpdatePosition();
    }
}
