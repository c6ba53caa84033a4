using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using Xunit;
using AppContext = GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext;

namespace Android.Tests
{
	/// <summary>My cups statistics over the app's SQLite database, with DayStats rows written by the brewing path (AppContext.IncreaseUserStats).</summary>
	public class MeTests : IAsyncLifetime
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "android-tests-" + Guid.NewGuid().ToString("N"));
		static readonly DateTime Today = DateTime.UtcNow.Date;

		public async Task InitializeAsync()
		{
			Directory.CreateDirectory(dir);
			BravedorResources.SetCulture("en");
			var db = new AndroidDatabaseFactoryService().CreateInstance();
			await db.OpenAsync(Path.Combine(dir, "app"));
			await DayStats.CreateTableAsync(db);
			AppContext.Instance.Database = db;
		}

		public async Task DisposeAsync() { await AppContext.Instance.Database.CloseAsync(); Directory.Delete(dir, true); }

		static async Task Brew(DateTime day, RecipeTypeEnum type, int times) { for (int i = 0; i < times; i++) await AppContext.Instance.IncreaseUserStats(day, type); }

		static async Task<GraphDataCollection> Chart(MeMyCupsViewModel vm, System.Windows.Input.ICommand period)
		{
			period?.Execute(null);
			for (int i = 0; i < 100 && (vm.ShowWait || vm.GraphDataCollection.DataCollection.Count == 0); i++) await Task.Delay(50);
			return vm.GraphDataCollection;
		}

		static int Week(DateTime d) { var f = DateTimeFormatInfo.CurrentInfo; return f.Calendar.GetWeekOfYear(d, f.CalendarWeekRule, f.FirstDayOfWeek); }

		[Fact]
		public async Task MyCupsWeek_BarsAxisAndPeakFromTheDayRows()
		{
			await Brew(Today, RecipeTypeEnum.Espresso, 5);
			await Brew(Today, RecipeTypeEnum.EspressoLungo, 2);
			var vm = new MeMyCupsViewModel();
			var week = await Chart(vm, null);
			var bar = week.DataCollection.Single(d => d.ReferenceDate.Date == Today);
			Assert.Equal((5d, 2d), (bar.Value, bar.ValueBrewed));
			Assert.True(bar.IsCurrent);
			Assert.Equal(new[] { Today.ToString("ddd").ToUpper(), Today.ToString("dd") }, bar.Labels);
			Assert.Equal(5, week.DataCollection.Sum(d => d.Value));
			Assert.Equal(6, week.MaxValue);
			Assert.Equal(new[] { "", "1 CUP", "2 CUPS", "3 CUPS", "4 CUPS", "5 CUPS", "6 CUPS" }, week.YAxisLevels.Select(l => l.Legend));
			Assert.Equal((5d, "5 cups"), (vm.PeakValue, vm.PeakDescription));
		}

		[Fact]
		public async Task MonthYearAll_KeepTheSameWeekAndMonthOfLastYearApart()
		{
			var lastYear = Enumerable.Range(355, 20).Select(d => Today.AddDays(-d)).First(d => Week(d) == Week(Today) && d.Month == Today.Month);
			await Brew(Today, RecipeTypeEnum.Espresso, 2);
			await Brew(lastYear, RecipeTypeEnum.Espresso, 3);
			var vm = new MeMyCupsViewModel();
			await Chart(vm, null);
			var month = await Chart(vm, vm.CommandPeriodMonth);
			Assert.Equal(2, month.DataCollection.Single(d => d.ReferenceDate.Year == Today.Year && Week(d.ReferenceDate) == Week(Today)).Value);
			Assert.Equal(3, month.DataCollection.Single(d => d.ReferenceDate.Year == lastYear.Year && Week(d.ReferenceDate) == Week(lastYear)).Value);
			// Each weekly bar's caption is the day range of the month that holds its date.
			Assert.All(month.DataCollection, d => { var b = d.Labels[0].Split('-'); Assert.InRange(d.ReferenceDate.Day, int.Parse(b[0]), int.Parse(b[1])); });
			foreach (var period in new[] { vm.CommandPeriodYear, vm.CommandPeriodAll })
			{
				var months = (await Chart(vm, period)).DataCollection;
				Assert.Equal(2, months.Single(d => d.ReferenceDate.Year == Today.Year && d.ReferenceDate.Month == Today.Month).Value);
				Assert.Equal(3, months.Single(d => d.ReferenceDate.Year == lastYear.Year && d.ReferenceDate.Month == lastYear.Month).Value);
				Assert.Equal(5, months.Sum(d => d.Value));
			}
		}
	}
}
