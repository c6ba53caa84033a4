/*
 * Loads a user's cup counts from AppContext.Instance and turns them into a bar-graph model for one
 * of four periods: days, 7-day steps or months, each series ending at the close of the current
 * week, month or year. A period command, or the constructor, calls NavigateToPeriod.
 * NavigateToPeriod raises ShowWait, runs the matching Select method and then lowers ShowWait. Each
 * Select method sets Period and a provisional PeriodDescription, fetches stats from 24 months
 * before the period start up to its end, builds one GraphData per step, and hands the list to
 * GenerateGraph. GenerateGraph scales the Y axis, publishes GraphDataCollection and refreshes the
 * title and peak for the last point; CommandLastDataIndexChanged repeats that refresh for the
 * index the view reports.
 */
using GALVEFEN.Bravedor.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core {
    public class MeMyCupsViewModel : BaseViewModel {
        /// <summary>
        /// Picks the Select method that NavigateToPeriod runs. Week steps by day with a title
        /// window of 7, Month by 7 days with a window of 4, and Year and All by month with a window
        /// of 12.
        /// </summary>
        public enum PeriodType {
            Week,
            Month,
            Year,
            All
        }

        /// <summary>
        /// Starts at Week, the same period the public constructor loads.
        /// </summary>
        private PeriodType _Period = PeriodType.Week;
        private string _PeriodDescription;
        private GraphDataCollection _GraphDataCollection;
        private string _PeakDescription;
        private double _PeakValue;
        /// <summary>
        /// True from the start of NavigateToPeriod until the Select method's task has completed.
        /// </summary>
        private bool _ShowWait;

        public PeriodType Period {
            get { return _Period; }
            set { ChangeProperty(ref _Period, value); }
        }

        public string PeriodDescription {
            get { return _PeriodDescription; }
            set { ChangeProperty(ref _PeriodDescription, value); }
        }

        public GraphDataCollection GraphDataCollection {
            get { return _GraphDataCollection; }
            set { ChangeProperty(ref _GraphDataCollection, value); }
        }

        public string PeakDescription {
            get { return _PeakDescription; }
            set { ChangeProperty(ref _PeakDescription, value); }
        }

        public double PeakValue {
            get { return _PeakValue; }
            set { ChangeProperty(ref _PeakValue, value); }
        }

        public bool ShowWait {
            get { return _ShowWait; }
            set { ChangeProperty(ref _ShowWait, value); }
        }

        public ICommand CommandPeriodWeek { get; private set; }
        public ICommand CommandPeriodMonth { get; private set; }
        public ICommand CommandPeriodYear { get; private set; }
        public ICommand CommandPeriodAll { get; private set; }
        /// <summary>
        /// Takes the index of the last visible point and refreshes the title and peak for the
        /// window that ends there, so the header follows what is on screen.
        /// </summary>
        public ICommand CommandLastDataIndexChanged { get; private set; }

        /// <summary>
        /// Delegates to the private constructor, so a parameterless instance opens on the weekly
        /// view.
        /// </summary>
        public MeMyCupsViewModel() : this(PeriodType.Week) {
        }

        /// <summary>
        /// Static, so one flag is shared by every instance. Each construction resets it to true and
        /// each tap on the third right button flips it.
        /// </summary>
        private static bool viewToggle = true;
        private MeMyCupsViewModel(PeriodType period)
            : base(BravedorResources.GetString("NavBar_StatsMe"), NavBarImage: "menu", Image: "menu",
                RightButtonsConfig: new RightButtonsConfig {
                    RightButton3Image = "filter",
                    RightButton3TapAction = () => {
                        // Runs at tap time, not during construction, and navigates to the
                        // MeMachine page.
                        AppContext.Instance.NavigationManager.NavigateTo("MeMachine");
                        viewToggle = !viewToggle;
                    }
                }, MenuEnabled: true) {
            viewToggle = true;

            CreateCommands();

            // Written to the field, which bypasses ChangeProperty. A non-null empty collection is
            // in place until the first fetch completes.
            _GraphDataCollection = GraphDataCollection.CreateEmpty();

            // The returned Task is not awaited. The call runs synchronously until SelectWeek
            // awaits its fetch; the constructor then returns and the graph is built later.
            NavigateToPeriod(period);
        }

        private void CreateCommands() {
            CommandPeriodWeek = CreateCommand(async () => await NavigateToPeriod(PeriodType.Week));
            CommandPeriodMonth = CreateCommand(async () => await NavigateToPeriod(PeriodType.Month));
            CommandPeriodYear = CreateCommand(async () => await NavigateToPeriod(PeriodType.Year));
            // Unlike the other three, this lambda returns NavigateToPeriod's Task directly instead
            // of awaiting it inside an async lambda.
            CommandPeriodAll = CreateCommand(() => NavigateToPeriod(PeriodType.All));

            CommandLastDataIndexChanged = CreateCommand<int>((idx) => {
                UpdatePeriodDescription(idx);
                UpdatePeakDescription(idx);
            });
        }

        private async Task NavigateToPeriod(PeriodType period) {
            ShowWait = true;
            // There is no default branch, so a value outside the four cases shows and hides the
            // wait flag without loading anything.
            switch (period) {
                case PeriodType.Week:
                    await SelectWeek(); break;

                case PeriodType.Month:
                    await SelectMonth(); break;

                case PeriodType.Year:
                    await SelectYear(); break;

                case PeriodType.All:
                    await SelectAll(); break;
            }
            ShowWait = false;
        }

        private async Task SelectWeek() {
            Period = PeriodType.Week;

            DateTime start, end;
            // GetWeekDescription fills start and end. The text is only provisional, because
            // GenerateGraph later replaces PeriodDescription with the title for the last point.
            PeriodDescription = GetWeekDescription(DateTime.UtcNow, out start, out end).ToUpper();

            var date = start.AddMonths(-24); /* limita la ricerca per non incorrere in errori di timeout del server */
            // The range runs from 24 months before the week start through the week's last day,
            // which gives roughly 737 daily points with the current week at the end.
            var refDate = end;

            // The title covers the GroupingFactor points ending at idx, clamped at index 0, and
            // prints the first and last dates as month/day. For idx 10 it spans points 4 to 10;
            // for idx 3 it spans points 0 to 3.
            var dataCollection = new GraphDataCollection { GroupingFactor = 7, ComputeTitleByLastVisibleIndex = (GraphDataCollection coll, int idx) => {
                if (idx >= coll.DataCollection.Count) { return ""; }

                var data = coll.DataCollection[idx];
                idx = idx - coll.GroupingFactor + 1;
                if (idx < 0) { idx = 0; }
                var first = coll.DataCollection[idx];
                return string.Format("{0}-{1}", first.ReferenceDate.ToString("MM/dd"), data.ReferenceDate.ToString("MM/dd"));
            }};

            dataCollection.DataCollection = new List<GraphData>();
            dataCollection.YAxisLevels = new List<GraphData>();

            var now = DateTime.UtcNow;
            // Dates still carry the time of day from DateTime.UtcNow. The lookups below compare
            // only year, month and day, so the time has no effect on matching.
            var userDayStats = await AppContext.Instance.GetUserStatsByDay(date.ToUniversalTime(), refDate.ToUniversalTime());
            while (date <= refDate) {
                var cups = 0;
                var cupsBrewed = 0;

                // FirstOrDefault on the projected int yields 0 for a day with no record. Any
                // exception, such as a null result making Where throw, leaves both counts at 0.
                try {
                    cups = userDayStats.Where(ds => ds.Date.Year == date.Year && ds.Date.Month == date.Month && ds.Date.Day == date.Day).Select(ds => ds.CupsCoffee).FirstOrDefault();
                    cupsBrewed = userDayStats.Where(ds => ds.Date.Year == date.Year && ds.Date.Month == date.Month && ds.Date.Day == date.Day).Select(ds => ds.CupsBrewed).FirstOrDefault();
                } catch { /* ignora eventuali errori di inadempienze nel set dei dati, imputabili solitamente al server */ }

                var label = date.ToString("ddd").ToUpper();
                // IsCurrent is set only on the point whose year and day of year match today in
                // UTC.
                dataCollection.DataCollection.Add(new GraphData { Value = cups, ValueBrewed = cupsBrewed, ValueCaption = "", Legend = label, Labels = new string[] { date.ToString("ddd").ToUpper(), date.ToString("dd") }, ReferenceDate = date, IsCurrent = date.Year == now.Year && date.DayOfYear == now.DayOfYear });
                date = date.AddDays(1);
            }

            GenerateGraph(dataCollection);
        }

        private void GenerateGraph(GraphDataCollection dataCollection) {
            // generazione degli assi e calcolo dei valori di scala
            var max = dataCollection.DataCollection.Max(x => x.Value) * 1.2d;
            var maxBrewed = dataCollection.DataCollection.Max(x => x.ValueBrewed) * 1.2d;
            dataCollection.MinValue = 0;
            dataCollection.MaxValue = Math.Max(max, maxBrewed);

            var stepValue = 1;
            var interval = (int)(dataCollection.MaxValue - dataCollection.MinValue);
            // The step is 1 for an interval up to 6, 2 for 7 to 12, and otherwise the integer
            // interval / 6. For example, 10 cups gives MaxValue 12, interval 12 and step 2; a
            // MaxValue of 36 gives step 6.
            if (interval > 6) { stepValue = interval > 12 ? interval / 6 : 2; }

            // The loop compares against the unrounded MaxValue, so a top of 13.2 with step 2 stops
            // at level 12. An all-zero dataset produces a single level at 0.
            for (var idx = dataCollection.MinValue; idx <= dataCollection.MaxValue; idx += stepValue) {
                var label = "";
                // Zero gets no caption, exactly one cup uses the singular resource, and any other
                // level fills the Me_Cups format with its value.
                if (Math.Abs(idx) < double.Epsilon) { label = ""; }
                else if (Math.Abs(idx - 1) < double.Epsilon) { label = BravedorResources.GetString("Me_OneCup").ToUpper(); }
                else { label = string.Format(BravedorResources.GetString("Me_Cups").ToUpper(), idx); }
                // Labels splits the lowered caption at spaces, one entry per word. ValueBrewed
                // mirrors Value, so both series share the same levels.
                dataCollection.YAxisLevels.Add(new GraphData { Value = idx, ValueBrewed = idx, Legend = label, Labels = label.ToLower().Split(' ') });
            }

            // The collection stays local until it is fully built, and this assignment publishes it
            // in one step.
            GraphDataCollection = dataCollection;

            // The last index is the newest step, so the header first describes the window that
            // ends at the current period.
            UpdatePeriodDescription(dataCollection.DataCollection.Count - 1);
            UpdatePeakDescription(dataCollection.DataCollection.Count - 1);
        }

        private void UpdatePeriodDescription(int idx) {
            // Returns early without touching the description while no collection is set.
            if (GraphDataCollection == null) { return; }
            PeriodDescription = GraphDataCollection.GraphTitleByLastVisibleIndex(idx);
        }

        private void UpdatePeakDescription(int idx) {
            if (GraphDataCollection == null) { return; }
            // Item1 becomes PeakValue and Item2 becomes PeakDescription, both for the window
            // ending at idx.
            var peak = GraphDataCollection.MobilePeakByLastVisibleIndex(idx);
            PeakDescription = peak.Item2;
            PeakValue = peak.Item1;
        }

        private string GetWeekDescription(DateTime utcNow, out DateTime start, out DateTime end) {
            start = utcNow;
            var dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            // Walks back one day at a time until the weekday equals the culture's first day of the
            // week, which takes at most six steps. With Monday first, a Thursday goes back three
            // days. The time of day is kept.
            while (start.DayOfWeek != dtfi.FirstDayOfWeek) { start = start.AddDays(-1d); }
            end = start.AddDays(6);

            return string.Format("{0} - {1}", start.ToString("d-MMM"), end.ToString("d-MMM"));
        }

        private async Task SelectMonth() {
            Period = PeriodType.Month;

            var now = DateTime.UtcNow.Date;
            // Subtracting Day - 1 lands on the 1st; for example, the 17th goes back 16 days. end
            // is the day before the 1st of the next month, which is the month's last day.
            var start = now.AddDays(-now.Day + 1);
            var end = start.AddMonths(1).AddDays(-1);            
            // Five M's format as the full month name. Like the weekly text, this is replaced once
            // GenerateGraph runs.
            PeriodDescription = start.ToString("MMMMM yyyy").ToUpper();

            var date = start.AddMonths(-24); /* limita la ricerca per non incorrere in errori di timeout del server */
            var refDate = end;

            var dataCollection = new GraphDataCollection { GroupingFactor = 4 };
            // Uses a window of 4 weekly points ending at idx. It shows one full month name, or
            // "first - last" when the window spans two months.
            dataCollection.ComputeTitleByLastVisibleIndex = (GraphDataCollection coll, int idx) => {
                if (idx >= coll.DataCollection.Count) { return ""; }

                var data = coll.DataCollection[idx];
                idx = idx - coll.GroupingFactor + 1;
                if (idx < 0) { idx = 0; }
                var first = coll.DataCollection[idx];
                if (first.ReferenceDate.Month != data.ReferenceDate.Month) { return first.ReferenceDate.ToString("MMMMM") + " - " + data.ReferenceDate.ToString("MMMMM"); }
                return first.ReferenceDate.ToString("MMMMM");
            };

            dataCollection.DataCollection = new List<GraphData>();
            dataCollection.YAxisLevels = new List<GraphData>();

            now = DateTime.UtcNow;

            var userDayStats = await AppContext.Instance.GetUserDayStatsByWeek(date.ToUniversalTime(), refDate.ToUniversalTime());
            while (date <= refDate) {
                var weekNumber = GetWeekNumber(date);

                var cups = 0;
                var cupsBrewed = 0;

                try {
                    // Matches the record whose year and culture week number equal those of this
                    // point, or yields 0 when there is none.
                    cups = userDayStats.Where(ds => ds.Date.Year == date.Year && GetWeekNumber(ds.Date) == weekNumber).Select(ds => ds.CupsCoffee).FirstOrDefault();
                    cupsBrewed = userDayStats.Where(ds => ds.Date.Year == date.Year && GetWeekNumber(ds.Date) == weekNumber).Select(ds => ds.CupsBrewed).FirstOrDefault();
                } catch { /* ignora eventuali errori di inadempienze nel set dei dati, imputabili solitamente al server */ }

                var label = "W" + weekNumber.ToString();
                var weekBound = GetWeekBounds(date);

                // IsCurrent requires the same year, the same month and the same day-of-month slot
                // as now.
                dataCollection.DataCollection.Add(new GraphData { Value = cups, ValueBrewed = cupsBrewed, ValueCaption = "", Legend = label, Labels = new string[] { string.Format("{0}-{1}", weekBound.Item1, weekBound.Item2) }, ReferenceDate = date, IsCurrent = date.Year == now.Year && date.Month == now.Month  && (GetWeekBounds(date).Equals(GetWeekBounds(now))) });
                // Points step 7 days from a 1st, so they drift against month starts: 1, 8, 15, 22
                // and 29 of a 31-day month, then the 5th of the next.
                date = date.AddDays(7);
            }

            GenerateGraph(dataCollection);
        }

        private int GetWeekNumber(DateTime date) {
            var dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            // Uses the current culture's calendar, week rule and first day of the week, so week
            // numbers depend on the device locale.
            return dtfi.Calendar.GetWeekOfYear(date, dtfi.CalendarWeekRule, dtfi.FirstDayOfWeek);
        }

        private Tuple<int, int> GetWeekBounds(DateTime date) {
            var cal = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar;

            // Subtracting 0.05 keeps day 7 in the first slot: (7 - 0.05) / 7 is 0.99, which gives
            // 0, while day 8 gives 1. Days 22 to 28 give 3 and later days 4, which fall to the
            // default case and run to the end of the month.
            var weekOfMonth = (int)((date.Day - 0.05f) / 7);
            switch (weekOfMonth) {
                case 0: return Tuple.Create<int, int>(1, 7);
                case 1: return Tuple.Create<int, int>(8, 14);
                case 2: return Tuple.Create<int, int>(15, 21);
                default: return Tuple.Create<int, int>(22, cal.GetDaysInMonth(date.Year, date.Month));
            }
        }

        private async Task SelectYear() {
            Period = PeriodType.Year;

            var now = DateTime.UtcNow.Date;
            // Spans 1 January to 31 December of the current year. With the 24-month lead the loop
            // starts two years earlier and yields 36 monthly points.
            var start = new DateTime(now.Year, 1, 1);
            var end = start.AddYears(1).AddDays(-1);            
            PeriodDescription = start.ToString("yyyy").ToUpper();

            var date = start.AddMonths(-24); /* limita la ricerca per non incorrere in errori di timeout del server */
            var refDate = end;

            var dataCollection = new GraphDataCollection { GroupingFactor = 12 };
            // The window is 12 months. It shows one year, or "first - last" when the window
            // crosses a year boundary.
            dataCollection.ComputeTitleByLastVisibleIndex = (GraphDataCollection coll, int idx) => {
                if (idx >= coll.DataCollection.Count) { return ""; }

                var data = coll.DataCollection[idx];
                idx = idx - coll.GroupingFactor + 1;
                if (idx < 0) { idx = 0; }
                var first = coll.DataCollection[idx];
                if (first.ReferenceDate.Year != data.ReferenceDate.Year) { return first.ReferenceDate.ToString("yyyy") + " - " + data.ReferenceDate.ToString("yyyy"); }
                return  first.ReferenceDate.ToString("yyyy");
            };

            dataCollection.DataCollection = new List<GraphData>();
            dataCollection.YAxisLevels = new List<GraphData>();

            now = DateTime.UtcNow;
            var userDayStats = await AppContext.Instance.GetUserDayStatsByMonth(date.ToUniversalTime(), refDate.ToUniversalTime());
            while (date <= refDate) {
                var cups = 0;
                var cupsBrewed = 0;

                try {
                    // Matches on year and month, so each monthly record fills one point; a missing
                    // month stays 0.
                    cups = userDayStats.Where(ds => ds.Date.Year == date.Year && ds.Date.Month == date.Month).Select(ds => ds.CupsCoffee).FirstOrDefault();
                    cupsBrewed = userDayStats.Where(ds => ds.Date.Year == date.Year && ds.Date.Month == date.Month).Select(ds => ds.CupsBrewed).FirstOrDefault();
                } catch { /* ignora eventuali errori di inadempienze nel set dei dati, imputabili solitamente al server */ }

                var label = date.ToString("MMM").ToUpper();
                // IsCurrent is set on the point for the current UTC year and month.
                dataCollection.DataCollection.Add(new GraphData { Value = cups, ValueBrewed = cupsBrewed, ValueCaption = "", Legend = label, Labels = new string[] { date.ToString("MMM").ToUpper(), "" }, ReferenceDate = date, IsCurrent = date.Year == now.Year && date.Month == now.Month });
                date = date.AddMonths(1);
            }

            GenerateGraph(dataCollection);
        }

        private async Task SelectAll() {
            Period = PeriodType.All;
            // This text is overwritten a few lines later by the month range, and both are replaced
            // by GenerateGraph's title.
            PeriodDescription = "ALL";

            var now = DateTime.UtcNow.Date;
            var start = new DateTime(now.Year, 1, 1);
            start = start.AddYears(-1);
            // start is 1 January of last year and end is 31 December of this year. Adding the
            // 24-month lead, date begins three years before this January, which gives 48 monthly
            // points.
            var end = start.AddYears(2).AddDays(-1);            
            var desc = start.ToString("MMMMM yyyy") + " - " + end.ToString("MMMMM yyyy");
            PeriodDescription = desc.ToUpper();

            var date = start.AddMonths(-24); /* limita la ricerca per non incorrere in errori di timeout del server */
            var refDate = end;

            var dataCollection = new GraphDataCollection {
                GroupingFactor = 12,
                ComputeTitleByLastVisibleIndex = (GraphDataCollection coll, int idx) => {
                    if (idx >= coll.DataCollection.Count) { return ""; }

                    var data = coll.DataCollection[idx];
                    idx = idx - coll.GroupingFactor + 1;
                    if (idx < 0) { idx = 0; }
                    var first = coll.DataCollection[idx];
                    if (first.ReferenceDate.Year != data.ReferenceDate.Year) { return first.ReferenceDate.ToString("yyyy") + " - " + data.ReferenceDate.ToString("yyyy"); }
                    return first.ReferenceDate.ToString("yyyy");
                }
            };

            dataCollection.DataCollection = new List<GraphData>();
            dataCollection.YAxisLevels = new List<GraphData>();

            now = DateTime.UtcNow;
            var userDayStats = await AppContext.Instance.GetUserDayStatsByMonth(date.ToUniversalTime(), refDate.ToUniversalTime());
            while (date <= refDate) {
                // The legend adds a two-digit year, because the series spans several years, while
                // Labels carries only the month.
                var label = date.ToString("MMM yy").ToUpper();
                // Does one lookup per month. The null-conditional turns a missing month into 0 for
                // both series.
                var month = userDayStats.FirstOrDefault(ds => ds.Date.Year == date.Year && ds.Date.Month == date.Month);
                dataCollection.DataCollection.Add(new GraphData { Value = month?.CupsCoffee ?? 0, ValueBrewed = month?.CupsBrewed ?? 0, ValueCaption = "", Legend = label, Labels = new string[] { date.ToString("MMM").ToUpper(), "" }, ReferenceDate = date, IsCurrent = date.Year == now.Year && date.Month == now.Month });
                date = date.AddMonths(1);
            }

            GenerateGraph(dataCollection);
        }
    }
}
