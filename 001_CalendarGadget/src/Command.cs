namespace CalendarGadget
{
    /// <summary>
    /// Action run by ControlBase.OnClick when a control is clicked.
    /// </summary>
    public enum Command
    {
        None,
        Exit,
        PreviousMonth,
        NextMonth,
        PreviousYear,
        NextYear,
        GoToToday,
        YearMenu,
        MonthMenu,
        AppointmentMenu
    }
}
