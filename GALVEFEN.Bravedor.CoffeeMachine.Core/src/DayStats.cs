/*
 * Holds one day's cup counters keyed by Date, plus WeekNumber and Month. These two are derived
 * from Date inside its setter rather than assigned by callers, so setting Date keeps all three in
 * step. GetAsync loads one row by date through the base DataObject lookup.
 */
using System;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Dati di un giorno.
	/// </summary>
	[Table("DayStats")]
	public class DayStats : DataObject<DayStats>
	{
		private DateTime _Date;
		private int _CupsCoffe;
		private int _CupsBrewed;
		private int _WeekNumber;
		private int _Month;

		#region Date property

		/// <summary>
		/// Data.
		/// </summary>
		[PrimaryKey]
		public DateTime Date
		{
			get { return _Date; }
			set 
			{ 
				// ChangeProperty runs first so that the Date getter already returns the new value
				// when OnDateChanged reads it. Any value written straight into WeekNumber or Month
				// is replaced the next time Date is set.
				ChangeProperty(ref _Date, value);
				OnDateChanged();
			}
		}

		#endregion
		#region CupsCoffe property

		/// <summary>
		/// Numero di tazze di caffè totali (+brewed).
		/// </summary>
		public int CupsCoffee
		{
			get { return _CupsCoffe; }
			set { ChangeProperty(ref _CupsCoffe, value); }
		}

		#endregion
		#region CupsBrewed property

		/// <summary>
		/// Numero di tazze di caffè americano (brewed).
		/// </summary>
		public int CupsBrewed
		{
			get { return _CupsBrewed; }
			set { ChangeProperty(ref _CupsBrewed, value); }
		}

		#endregion
		#region WeekNumber property

		/// <summary>
		/// Numero di settimana. Valore calcolato automaticamente.
		/// Required for WeeklyData query.
		/// </summary>
		[Ignore]
		public int WeekNumber
		{
			get { return _WeekNumber; }
			set { ChangeProperty(ref _WeekNumber, value); }
		}

		#endregion
		#region Month property

		/// <summary>
		/// Mese. Valore calcolato automaticamente.
		/// Required for MonthlyData query.
		/// </summary>
		[Ignore]
		public int Month
		{
			get { return _Month; }
			set { ChangeProperty(ref _Month, value); }
		}

		#endregion

		/// <summary>
		/// Restituisce un contatore giorno.
		/// </summary>
		public static Task<DayStats> GetAsync(IDatabase database, DateTime date)
		{
			return GetAsync(database, (object)date);
		}

		/// <summary>
		/// Impostazione data.
		/// </summary>
		protected void OnDateChanged()
		{
			var culture = System.Globalization.DateTimeFormatInfo.CurrentInfo;
			var calendar = culture.Calendar;

			// The week number follows the current culture's week rule and first day of the week,
			// so the same date can give different numbers under different cultures. Under
			// CalendarWeekRule.FirstDay, any 1 January gives week 1, and Month gives 1.
			WeekNumber = calendar.GetWeekOfYear(Date, culture.CalendarWeekRule, culture.FirstDayOfWeek);
			Month = Date.Month;
		}
	}
}
