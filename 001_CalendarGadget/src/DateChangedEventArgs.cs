using System;

namespace CalendarGadget
{
    /// <summary>
    /// Carries the new active date of Program.DateChanged.
    /// </summary>
    public class DateChangedEventArgs : EventArgs
    {
        private readonly DateTime date;

        public DateChangedEventArgs(DateTime date)
        {
            this.date = date;
        }

        public DateTime Date
        {
            get { return date; }
        }
    }
}
