/*
 * Lets the user pick days of the week and a repeat flag, and hands the choice back through the Ok
 * and Cancel callbacks. The days array holds one flag per day, Monday first, and starts with only
 * today set. OnCreateView maps seven check boxes onto that array in the same order, copies the
 * current flags into them and writes each change back. The host reads Days and Repeat when a
 * callback fires. WeekRepeatSelection must be set before the view is created, as it is read only
 * then to show or hide the repeat sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V4.App;
using Android.Views;
using Android.OS;
using Android.Widget;

namespace com.bravedor.tallato
{
    public class DaysPickerFragment : Fragment
    {
        View ok;
        View cancel;
        List<CheckBox> daysCheck;
        CheckBox repeatCheck;
        View weekContainer;
        View repeatContainer;

        bool repeat;
		/// <summary>
		/// Index 0 is Monday and 6 is Sunday; created on a Wednesday, only index 2 is true.
		/// </summary>
		bool[] days = new bool[] { DateTime.Now.DayOfWeek == DayOfWeek.Monday, DateTime.Now.DayOfWeek == DayOfWeek.Tuesday, DateTime.Now.DayOfWeek == DayOfWeek.Wednesday, DateTime.Now.DayOfWeek == DayOfWeek.Thursday, DateTime.Now.DayOfWeek == DayOfWeek.Friday, DateTime.Now.DayOfWeek == DayOfWeek.Saturday, DateTime.Now.DayOfWeek == DayOfWeek.Sunday };

		public Action<DaysPickerFragment> Ok {get; set;}
		public Action<DaysPickerFragment> Cancel {get; set;}

        public bool Repeat { get { return repeat; } }
        public bool[] Days { get { return days; } }
        public bool WeekRepeatSelection { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.dialog_days_picker, null);
            // This order must match the days array, as the check box at position i reads and
            // writes days[i].
            int[] ResIdDays = new int[] { Resource.Id.checkMonday, Resource.Id.checkTue, Resource.Id.checkWednesday, Resource.Id.checkThursday, Resource.Id.checkFriday, Resource.Id.checkSaturday, Resource.Id.checkSunday };

            ok = root.FindViewById(Resource.Id.txtOk);
            cancel = root.FindViewById(Resource.Id.txtCancel);

            repeatCheck = root.FindViewById<CheckBox>(Resource.Id.checkRepeat);
            weekContainer = root.FindViewById(Resource.Id.containerEveryweek);
            repeatContainer = root.FindViewById(Resource.Id.containerRepeatDay);

            weekContainer.Visibility = WeekRepeatSelection ? ViewStates.Visible : ViewStates.Gone;
            repeatContainer.Visibility = WeekRepeatSelection ? ViewStates.Visible : ViewStates.Gone;

            daysCheck = ResIdDays.Select(id => root.FindViewById<CheckBox>(id)).ToList();
            // repeat can only change through this check box, so a new fragment starts unchecked.
            repeatCheck.Checked = repeat;

            repeatCheck.CheckedChange += (sender, e) => 
            {
                repeat = repeatCheck.Checked;
            };

            for (int i = 0; i < daysCheck.Count; i++)
            {
                CheckBox checkDay = daysCheck[i];
                checkDay.Checked = days[i];
                checkDay.CheckedChange += (sender, e) =>
                {
                    // The index is found from the sender rather than the loop variable; the range
                    // check keeps writes inside the seven-element array.
                    int pos = daysCheck.IndexOf(sender as CheckBox);
                    if (pos >= 0 && pos < 7)
                        days[pos] = (sender as CheckBox).Checked;
                };
			}

            // Set events.
            ok.Click += (sender, e) => 
            {
				// With no callback set, tapping Ok or Cancel does nothing.
				if (Ok != null)
					Ok(this);
            };
            
            cancel.Click += (sender, e) => 
            {
				if (Cancel != null)
					Cancel(this);
            };

            // Set font.
            Utils.ApplyFont(root, Resource.Id.txtOk, 700);
            Utils.ApplyFont(root, Resource.Id.txtCancel, 700);
            Utils.ApplyFont(root, Resource.Id.checkRepeat, 300);
            Utils.ApplyFont(root, Resource.Id.txtRepeatTitle, 300);

            // Each day label gets weight 100, lighter than the 700 buttons and 300 repeat texts.
            foreach (int i in ResIdDays)
            {
                Utils.ApplyFont(root, i, 100);
            }

            return root;
        }
    }
}
