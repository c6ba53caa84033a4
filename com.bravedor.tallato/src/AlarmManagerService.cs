/*
 * Turns one serialized scheduled recipe into up to seven Android alarms, one per enabled weekday,
 * each carrying the recipe blob to AlarmReceiver. ScheduleDailyAlarm first cancels every day's
 * alarm through RemoveScheduleDailyAlarm, then calls ScheduleAlarmForDay for the days the item
 * enables. Cancelling finds the earlier alarm because both paths build an intent with the same
 * data and action for an id.
 */
using GALVEFEN.MobileFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Java.Util;
using Android.Widget;
using Android.Net;

namespace com.bravedor.tallato
{
    public class AlarmManagerService : IAlarmManagerService
    {
        private Context _context;
        private List<PendingIntent> _intentScheduled = new List<PendingIntent>();

        public AlarmManagerService(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// dayOfWeek runs from 0 for Sunday to 6 for Saturday, as DateTime.DayOfWeek does, and only
        /// the hour and minute of hour are used.
        /// </summary>
        private void ScheduleAlarmForDay(int alarmId, int dayOfWeek, DateTime hour, RecipeScheduledItem rsi, string blob)
        {
            TimeSpan daysToAdd = TimeSpan.Zero;
            DateTime now = DateTime.Now;

            // Gives a value from -6 to 6, e.g. target Monday (1) on a Wednesday (3) gives -2.
            int numericDayOfWeek = ((int)dayOfWeek) - ((int)now.DayOfWeek);
            
            //giorno è oggi
            if (numericDayOfWeek == 0)
	        {
                // On the same weekday, a time already past today moves the alarm a full week
                // ahead; otherwise it fires later today.
                daysToAdd = hour.TimeOfDay < now.TimeOfDay ? TimeSpan.FromDays(7) : TimeSpan.Zero;
	        }
            else if (numericDayOfWeek < 0)
            {
                // An earlier weekday falls in next week: -2 gives 7 - 2 = 5 days.
                daysToAdd = TimeSpan.FromDays(7) + TimeSpan.FromDays(numericDayOfWeek);
            }
            else
	        {
                daysToAdd = TimeSpan.FromDays(numericDayOfWeek);
	        }
                        
            DateTime finalDateTime = hour + daysToAdd;

            Calendar alarmStartDate = Calendar.Instance;
            alarmStartDate.Set(CalendarField.HourOfDay, finalDateTime.Hour);
            alarmStartDate.Set(CalendarField.Minute, finalDateTime.Minute);
            if (daysToAdd.CompareTo(TimeSpan.Zero) > 0)
            {
                alarmStartDate.Add(CalendarField.DayOfYear, daysToAdd.Days);
            }

            Calendar calNow = Calendar.Instance;
            // Seconds are zeroed so the alarm fires on the minute; calNow + diff below equals the
            // alarm calendar's time.
            alarmStartDate.Set(CalendarField.Second, 0);
            calNow.Set(CalendarField.Second, 0);

            //compensation from current time --> insert calendar and calculate ms
            var diff = alarmStartDate.TimeInMillis - calNow.TimeInMillis;
                                
            Intent intent = new Intent(_context, typeof(AlarmReceiver));
            intent.PutExtra("blob", blob);
            // Data and action both carry the id, so each id gets its own PendingIntent; extras
            // play no part in that match, and UpdateCurrent replaces the blob.
            intent.SetData(Android.Net.Uri.Parse("recipe://" + alarmId.ToString()));
            intent.SetAction(alarmId.ToString());
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(_context, 0, intent, PendingIntentFlags.UpdateCurrent);

            AlarmManager alarmManager = (AlarmManager)_context.GetSystemService(Context.AlarmService);
            // With Repeat the alarm recurs every seven days; otherwise the interval passed is 0.
            alarmManager.SetRepeating(AlarmType.RtcWakeup, calNow.TimeInMillis + diff, rsi.Repeat ? AlarmManager.IntervalDay * 7 : 0, pendingIntent);

            Console.WriteLine(string.Format("AlarmManagerService.ScheduleDailyAlarm: schedule alarm with id [{0}]", alarmId));
        }

        public void ScheduleDailyAlarm(int id, DateTime hour, string blob)
        {             
            RecipeScheduledItem rsi = RecipeScheduledItem.Deserialize(blob);

            {
                // Loops Sunday (0) to Saturday (6); the day id is id * 100 + day, e.g. item 7 on
                // Tuesday gives 702.
                for (int dayOfWeek = 0; dayOfWeek < 7; dayOfWeek++)
                {
                    //ciclo dalla domenica al sabato; domenica primo giorno nel calendario
                    Int32 alarmId = id * 100 + dayOfWeek;
                    // All seven ids are cancelled first, so switching off a day or the whole item
                    // removes its alarm.
                    RemoveScheduleDailyAlarm(alarmId);
                    if (rsi.Active)
                    {
                        if (dayOfWeek == 0 && rsi.ActiveSun)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 1 && rsi.ActiveMon)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 2 && rsi.ActiveTue)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 3 && rsi.ActiveWed)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 4 && rsi.ActiveThu)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 5 && rsi.ActiveFri)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                        if (dayOfWeek == 6 && rsi.ActiveSat)
                            ScheduleAlarmForDay(alarmId, dayOfWeek, hour, rsi, blob);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the intent with the same data and action as ScheduleAlarmForDay, so the blob
        /// extra is not needed to match it.
        /// </summary>
        public void RemoveScheduleDailyAlarm(int id)
        {
                Intent intent = new Intent(_context, typeof(AlarmReceiver));
                intent.SetData(Android.Net.Uri.Parse("recipe://" + id.ToString()));
                intent.SetAction(id.ToString());
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(_context, 0, intent, PendingIntentFlags.UpdateCurrent);

                AlarmManager alarmManager = (AlarmManager)_context.GetSystemService(Context.AlarmService);
                alarmManager.Cancel(pendingIntent);
                pendingIntent.Cancel();
                pendingIntent.Dispose();

                Console.WriteLine(string.Format("AlarmManagerService.RemoveScheduleDailyAlarm: remove schedule alarm with id [{0}]", id));
        }

        public void RemoveAllScheduleDailyAlarm()
        {
            Console.WriteLine(string.Format("AlarmManagerService.RemoveAllScheduleDailyAlarm: remove all scheduled alarms"));
        }
    }
}
