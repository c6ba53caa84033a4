using System;
using Com.Android.Datetimepicker.Time;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.Services;

namespace com.bravedor.tallato
{
    /// <summary>
    /// The time picker opened at a given time, or at now for a new alarm. The chosen time keeps the
    /// date it opened with; a new alarm's days and repeat are then chosen in the days picker, shown
    /// where the app's dialogs show.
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
            return NewWithTime(time =>
            {
                var fm = ServiceManager.GetService<IAndroidApplicationUtils>().GetFragmentActivity().SupportFragmentManager;
                var days = new DaysPickerFragment { WeekRepeatSelection = true };
                days.Cancel = d => fm.BeginTransaction().Remove(d).Commit();
                days.Ok = d =>
                {
                    d.Cancel(d);
                    callback(new AlarmTime { TimeOfDay = time, Repeat = d.Repeat, Mon = d.Days[0], Tue = d.Days[1], Wed = d.Days[2], Thu = d.Days[3], Fri = d.Days[4], Sat = d.Days[5], Sun = d.Days[6] });
                };
                fm.BeginTransaction().Add(Resource.Id.drsscheduler_container_second_empty, days).Commit();
            }, DateTime.Now, true);
        }
    }
}
