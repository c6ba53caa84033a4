// Stand-in for the time picker library (Com.Android.Datetimepicker.Time): a dialog that waits for the host
// command `time HH:MM` and then calls its callback with the hour and minute.
using System;
using System.Globalization;
using Android.Runtime;
using Android.Support.V4.App;

namespace Com.Android.Datetimepicker.Time
{
	public class TimePickerDialog : Fragment
	{
		Action<int, int> callback; int hour, minute;
		public void Initialize(Action<int, int> callback, int hourOfDay, int minute, bool is24HourMode) { this.callback = callback; hour = hourOfDay; this.minute = minute; }
		public void Show(FragmentManager manager, string tag)
		{
			Host.Print("time picker shown at " + hour.ToString("00") + ":" + minute.ToString("00") + ": time HH:MM");
			Host.Commands["time"] = s =>
			{
				if (!DateTime.TryParseExact(s, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var t)) { Host.Print("usage: time HH:MM"); return; }
				Host.Commands.Remove("time");
				callback(t.Hour, t.Minute);
			};
		}
	}
}
