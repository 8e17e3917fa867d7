namespace CalendarGadget
{
    /// <summary>
    /// Part of a control under a point: one of the eight resize pads, the body of the control, or
    /// nothing.
    /// </summary>
    public enum HitTestLocation
    {
        None,
        LeftTop,
        MiddleTop,
        RightTop,
        LeftMiddle,
        RightMiddle,
        LeftBottom,
        MiddleBottom,
        RightBottom,
        Other
    }
}
