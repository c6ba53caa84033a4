using System;
using Com.Android.Datetimepicker.Time;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// The time picker opened at a given time, or at now for a new alarm. The chosen time keeps the
    /// date it opened with; a new alarm is for today only, as the days picker starts.
    /// </summary>
    public class RadialTimePickerDialogCustom : TimePickerDialog
    {
        public static RadialTimePickerDialogCustom NewWithTime(Action<DateTime> callback, DateTime time, bool is24HourMode)
        {
            var dialog = new RadialTimePickerDialogCustom();
            dialog.Initialize((hour, minute) => callback(time.Date.AddHours(hour).AddMinutes(minute)), time.Hour, time.Minute, is24HourMode);
            return dialog;
        }

        public static RadialTimePickerDialogCustom NewWithAlarmTime(Action<AlarmTime> callback)
        {
            var today = DateTime.Now.DayOfWeek;
            return NewWithTime(time => callback(new AlarmTime
            {
                TimeOfDay = time,
                Mon = today == DayOfWeek.Monday, Tue = today == DayOfWeek.Tuesday, Wed = today == DayOfWeek.Wednesday, Thu = today == DayOfWeek.Thursday,
                Fri = today == DayOfWeek.Friday, Sat = today == DayOfWeek.Saturday, Sun = today == DayOfWeek.Sunday
            }), DateTime.Now, true);
        }
    }
}
