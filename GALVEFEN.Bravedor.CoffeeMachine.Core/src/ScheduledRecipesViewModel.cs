/*
 * Shows scheduled recipe brews as list items and keeps each item's database row and platform alarm
 * in step with edits. Each RecipesScheduledItemViewModel wraps a RecipeScheduled row, copies the
 * row's flags into its own fields, and registers an alarm as soon as it is built. Toggling a flag
 * or picking a new time pushes the item's values back into the row, awaits the database update,
 * reschedules the alarm and rebuilds the day summary. RecipeScheduled is the stored row, and its
 * fuller constructor creates a schedule that is active on every day.
 */
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Bindings;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using System;
using System.Linq;
using System.Text;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class RecipesScheduledItemViewModel : ListViewModelItem
    {
        public RecipeScheduled RecipeScheduled { get; private set; }

        /// <summary>
        /// Formats the row's time with the current culture's short time pattern "t". The empty
        /// setters let two-way bindings write without changing anything.
        /// </summary>
        public string Time { get { return RecipeScheduled.Time.ToString("t"); } set { } }
        public string Name { get { return RecipeScheduled.Name; } set { } }

        /// <summary>
        /// Cached day list text, recomputed by ComputeDaysSummary at construction and after each
        /// UpdateScheduling run.
        /// </summary>
        private string _DaysSummary;
        public string DaysSummary { get { return _DaysSummary; } set { ChangeProperty(ref _DaysSummary, value); } }

        private bool _Collapsed;
        public bool Collapsed { get { return _Collapsed; } set { ChangeProperty(ref _Collapsed, value); } }

        private bool _Active;
        /// <summary>
        /// Each flag setter here and below calls UpdateScheduling only when ChangeProperty returns
        /// false. That call writes all the flags to the row, not just the one that changed.
        /// </summary>
        public bool Active { get { return _Active; } set { if (!ChangeProperty(ref _Active, value)) UpdateScheduling(); } }

        private bool _Repeat;
        public bool Repeat { get { return _Repeat; } set { if (!ChangeProperty(ref _Repeat, value)) UpdateScheduling(); } }

        private bool _ActiveMon;
        public bool ActiveMon { get { return _ActiveMon; } set { if (!ChangeProperty(ref _ActiveMon, value)) UpdateScheduling(); } }
        private bool _ActiveTue;
        public bool ActiveTue { get { return _ActiveTue; } set { if (!ChangeProperty(ref _ActiveTue, value)) UpdateScheduling(); } }
        private bool _ActiveWed;
        public bool ActiveWed { get { return _ActiveWed; } set { if (!ChangeProperty(ref _ActiveWed, value)) UpdateScheduling(); } }
        private bool _ActiveThu;
        public bool ActiveThu { get { return _ActiveThu; } set { if (!ChangeProperty(ref _ActiveThu, value)) UpdateScheduling(); } }
        private bool _ActiveFri;
        public bool ActiveFri { get { return _ActiveFri; } set { if (!ChangeProperty(ref _ActiveFri, value)) UpdateScheduling(); } }
        private bool _ActiveSat;
        public bool ActiveSat { get { return _ActiveSat; } set { if (!ChangeProperty(ref _ActiveSat, value)) UpdateScheduling(); } }
        private bool _ActiveSun;
        public bool ActiveSun { get { return _ActiveSun; } set { if (!ChangeProperty(ref _ActiveSun, value)) UpdateScheduling(); } }

        /// <summary>
        /// Bound command that takes the picked DateTime and routes it to UpdateSchedulingTime.
        /// </summary>
        public System.Windows.Input.ICommand ChangeTime { get; private set; }


        public RecipesScheduledItemViewModel(RecipeScheduled recipeScheduled)
        {
            ChangeTime = Command<DateTime>.of((dt) => UpdateSchedulingTime(dt));

            RecipeScheduled = recipeScheduled;
            // Fields are filled directly rather than through the setters, so building the item
            // writes nothing to the database, and only the alarm is registered at the end.
            _Collapsed = false;
            _Active = recipeScheduled.Active;
            _Repeat = recipeScheduled.Repeat;
            _ActiveMon = recipeScheduled.ActiveMon;
            _ActiveTue = recipeScheduled.ActiveTue;
            _ActiveWed = recipeScheduled.ActiveWed;
            _ActiveThu = recipeScheduled.ActiveThu;
            _ActiveFri = recipeScheduled.ActiveFri;
            _ActiveSat = recipeScheduled.ActiveSat;
            _ActiveSun = recipeScheduled.ActiveSun;
            _DaysSummary = ComputeDaysSummary();

            ScheduleAlarmForRecipe();
        }

        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Picks the label. All seven days give the everyday text, and exactly Saturday and Sunday
        /// give those two names. Anything else lists the active days from Monday to Sunday, joined
        /// by commas. With Mon, Wed and Fri set, the builder holds the Calendar_Mon, Calendar_Wed
        /// and Calendar_Fri texts, each followed by a comma, and TrimEnd drops the last comma. With
        /// no day set, the result is an empty string.
        /// </summary>
        private string ComputeDaysSummary()
        {
            if (_ActiveMon && _ActiveTue && _ActiveWed && _ActiveThu && _ActiveFri && _ActiveSat && _ActiveSun)
                return BravedorResources.GetString("Calendar_Everyday");
            if (!_ActiveMon && !_ActiveTue && !_ActiveWed && !_ActiveThu && !_ActiveFri && _ActiveSat && _ActiveSun)
                return BravedorResources.GetString("Calendar_Sat") + "," + BravedorResources.GetString("Calendar_Sun");
            
            StringBuilder daysSummary = new StringBuilder();
            daysSummary.Append(_ActiveMon ? BravedorResources.GetString("Calendar_Mon") + "," : "");
            daysSummary.Append(_ActiveTue ? BravedorResources.GetString("Calendar_Tue") + "," : "");
            daysSummary.Append(_ActiveWed ? BravedorResources.GetString("Calendar_Wed") + "," : "");
            daysSummary.Append(_ActiveThu ? BravedorResources.GetString("Calendar_Thu") + "," : "");
            daysSummary.Append(_ActiveFri ? BravedorResources.GetString("Calendar_Fri") + "," : "");
            daysSummary.Append(_ActiveSat ? BravedorResources.GetString("Calendar_Sat") + "," : "");
            daysSummary.Append(_ActiveSun ? BravedorResources.GetString("Calendar_Sun") + "," : "");

            return (daysSummary.ToString()).TrimEnd(',');
        }

        /// <summary>
        /// Stores the new time on the row, then saves and reschedules through UpdateScheduling. It
        /// raises Time afterwards because that property reads from the row and has no backing field
        /// of its own.
        /// </summary>
        private async void UpdateSchedulingTime(DateTime time)
        {
            RecipeScheduled.Time = time;

            UpdateScheduling();
            NotifyPropertyChanged("Time");
        }

        /// <summary>
        /// Copies every cached flag onto the row before saving, so the stored row matches the item.
        /// The alarm and the summary are refreshed only after the database update completes.
        /// </summary>
        private async void UpdateScheduling()
        {
            RecipeScheduled.Active = _Active;
            RecipeScheduled.Repeat = _Repeat;
            RecipeScheduled.ActiveMon = _ActiveMon;
            RecipeScheduled.ActiveTue = _ActiveTue;
            RecipeScheduled.ActiveWed = _ActiveWed;
            RecipeScheduled.ActiveThu = _ActiveThu;
            RecipeScheduled.ActiveFri = _ActiveFri;
            RecipeScheduled.ActiveSat = _ActiveSat;
            RecipeScheduled.ActiveSun = _ActiveSun;
            await RecipeScheduled.UpdateAsync(AppContext.Instance.Database);
            ScheduleAlarmForRecipe();
            // Assigned through the property so the view is notified of the new text.
            DaysSummary = ComputeDaysSummary();
        }

        /// <summary>
        /// Registers a daily alarm for this schedule, passing a serialized RecipeScheduledItem that
        /// carries the name, the formatted time and the day flags. When no alarm service is
        /// returned, nothing is scheduled.
        /// </summary>
        private void ScheduleAlarmForRecipe()
        {
            IAlarmManagerService alarmManagerService = ServiceManager.GetService<IAlarmManagerService>(null);
            if (alarmManagerService != null)
            {
                // Time here is the formatted string from the Time property, while the alarm itself
                // is scheduled with the row's DateTime.
                RecipeScheduledItem alarmRecipe = new RecipeScheduledItem()
                {
                    RecipeID = RecipeScheduled.OriginalRecipeID,
                    Name = Name,
                    Time = Time,
                    Active = Active,
                    Repeat = Repeat,
                    ActiveMon = ActiveMon,
                    ActiveTue = ActiveTue,
                    ActiveWed = ActiveWed,
                    ActiveThu = ActiveThu,
                    ActiveFri = ActiveFri,
                    ActiveSat = ActiveSat,
                    ActiveSun = ActiveSun
                };
                string data = alarmRecipe.Serialize();
                // The alarm is keyed by OriginalRecipeID, the recipe the schedule points to, not
                // by this row's own RecipeID.
                alarmManagerService.ScheduleDailyAlarm(RecipeScheduled.OriginalRecipeID, RecipeScheduled.Time, data);
            }
        }
    }

    /// <summary>
    /// Stored schedule row in the RecipeScheduled table, with RecipeID assigned by the database on
    /// insert.
    /// </summary>
    [GALVEFEN.MobileFramework.Data.Table("RecipeScheduled")]
    public class RecipeScheduled : DataObject<RecipeScheduled>
    {
        private int _RecipeID;
        [PrimaryKey, AutoIncrement]
        public int RecipeID { get { return _RecipeID; } set { ChangeProperty(ref _RecipeID, value); } }
        
        private int _OriginalRecipeID;
        public int OriginalRecipeID { get { return _OriginalRecipeID; } set { ChangeProperty(ref _OriginalRecipeID, value); } }
        
        private DateTime _Time;
        public DateTime Time { get { return _Time; } set { ChangeProperty(ref _Time, value); } }
        
        private string _Name;
        public string Name { get { return _Name; } set { ChangeProperty(ref _Name, value); } }
        
        private bool _Active;
        public bool Active { get { return _Active; } set { ChangeProperty(ref _Active, value); } }
        
        private bool _Repeat;
        public bool Repeat { get { return _Repeat; } set { ChangeProperty(ref _Repeat, value); } }

        private bool _ActiveMon;
        public bool ActiveMon { get { return _ActiveMon; } set { ChangeProperty(ref _ActiveMon, value); } }
        private bool _ActiveTue;
        public bool ActiveTue { get { return _ActiveTue; } set { ChangeProperty(ref _ActiveTue, value); } }
        private bool _ActiveWed;
        public bool ActiveWed { get { return _ActiveWed; } set { ChangeProperty(ref _ActiveWed, value); } }
        private bool _ActiveThu;
        public bool ActiveThu { get { return _ActiveThu; } set { ChangeProperty(ref _ActiveThu, value); } }
        private bool _ActiveFri;
        public bool ActiveFri { get { return _ActiveFri; } set { ChangeProperty(ref _ActiveFri, value); } }
        private bool _ActiveSat;
        public bool ActiveSat { get { return _ActiveSat; } set { ChangeProperty(ref _ActiveSat, value); } }
        private bool _ActiveSun;
        public bool ActiveSun { get { return _ActiveSun; } set { ChangeProperty(ref _ActiveSun, value); } }


        /// <summary>
        /// The parameterless constructor leaves every flag false and the time at its default.
        /// </summary>
        public RecipeScheduled() : base() { }

        /// <summary>
        /// New schedules start active, repeating and set for all seven days. The fields are written
        /// directly, so no change notification is raised.
        /// </summary>
        public RecipeScheduled(DateTime dateTime, string name, int originalRecipeID) : base()
        {
            _OriginalRecipeID = originalRecipeID;
            _Time = dateTime;
            _Name = name;
            _Active = true;
            _Repeat = true;
            _ActiveMon = true;
            _ActiveTue = true;
            _ActiveWed = true;
            _ActiveThu = true;
            _ActiveFri = true;
            _ActiveSat = true;
            _ActiveSun = true;
        }
    }
}
