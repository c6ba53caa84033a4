/*
 * Describes a user's coffee machine as a flat data object: its identity, names, decalcification
 * counters, last-coffee details, firmware and serial information, and running totals. Every setter
 * hands its value to the base ChangeProperty helper. No property is derived from another, so
 * callers must keep related values consistent themselves. GetAsync fetches one machine by
 * MachineID through the base DataObject lookup.
 */
using System;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Data;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Macchina dell'utente.
	/// </summary>
	public class Machine : DataObject<Machine>
	{
		private string _MachineID;
		/// <summary>
		/// OriginalName and Name are separate fields. Changing Name never touches OriginalName, so
		/// the first value stays available after the user renames the machine.
		/// </summary>
		private string _OriginalName;
		private int _SuggestedRunsBeforeDecalcify;
		/// <summary>
		/// The two decalcification counters are independent ints with no clamping. Nothing here
		/// keeps RemainingRunsToDecalcify between zero and SuggestedRunsBeforeDecalcify, and
		/// nothing decrements it.
		/// </summary>
		private int _RemainingRunsToDecalcify;
		private string _Name;
		/// <summary>
		/// The class does not check the DateTime kind, so whoever assigns it decides whether the
		/// value really is UTC.
		/// </summary>
		private DateTime _LastCoffeeDate;
		private string _LastCoffeeDescription;
		private string _FirmwareInfo;		
		private string _SerialNumber;
		/// <summary>
		/// The five totals below carry [Ignore], unlike the identity, naming, decalcification,
		/// last-coffee, firmware and serial properties.
		/// </summary>
		private int _TotalCoffee;
		/// <summary>
		/// TotalCoffee is never computed from TotalCoffeeEspresso plus TotalCoffeeBrewed. The three
		/// counts are set separately and can disagree.
		/// </summary>
		private int _totalCoffeeEspresso;
		private int _totalCoffeeBrewed;
		private float _TotalWater;
		private float _TotalPower;

		#region MachineID property

		/// <summary>
		/// ID della macchina, corrisponde al MacAddress.
		/// </summary>
		[PrimaryKey]
		public string MachineID { get { return _MachineID; } set { ChangeProperty(ref _MachineID, value); } }

		#endregion
		#region OriginalName property

		/// <summary>
		/// Nome originale della macchina (impostato dal viewmodel).
		/// </summary>
		public string OriginalName { get { return _OriginalName; } set { ChangeProperty(ref _OriginalName, value); } }

		#endregion
		#region SuggestedRunsBeforeDecalcify property

		/// <summary>
		/// Passate consigliate prima della decalcificazione
		/// </summary>
		public int SuggestedRunsBeforeDecalcify { get { return _SuggestedRunsBeforeDecalcify; } set { ChangeProperty(ref _SuggestedRunsBeforeDecalcify, value); } }

		#endregion
		#region RemainingRunsToDecalcify property

		/// <summary>
		/// Passate rimanenti prima della decalcificazione
		/// </summary>
		public int RemainingRunsToDecalcify { get { return _RemainingRunsToDecalcify; } set { ChangeProperty(ref _RemainingRunsToDecalcify, value); } }

		#endregion
		#region Name property

		/// <summary>
		/// Nome della macchina.
		/// </summary>
		public string Name { get { return _Name; } set { ChangeProperty(ref _Name, value); } }

		#endregion		
		#region LastCoffeeDate property

		/// <summary>
		/// UTC Data di ultimo caffè.
		/// </summary>
		public DateTime LastCoffeeDate { get { return _LastCoffeeDate; } set { ChangeProperty(ref _LastCoffeeDate, value); } }

		#endregion
		#region LastCoffeeDescription property

		/// <summary>
		/// Descrizione dell'ultimo caffè.
		/// </summary>
		public string LastCoffeeDescription { get { return _LastCoffeeDescription; } set { ChangeProperty(ref _LastCoffeeDescription, value); } }

		#endregion
		#region FirmwareInfo property

		/// <summary>
		/// Informazioni firmware della macchina.
		/// </summary>
		public string FirmwareInfo { get { return _FirmwareInfo; } set { ChangeProperty(ref _FirmwareInfo, value); } }

		#endregion		
		#region TotalCoffee property

		/// <summary>
		/// Numero di caffè totale (in letture non aggiornata da =-1) .
		/// </summary>
		[Ignore]
		public int TotalCoffee { get { return _TotalCoffee; } set { ChangeProperty(ref _TotalCoffee, value); } }

		#endregion
		#region TotalCoffeeEspresso property

		/// <summary>
		/// Numero di caffè Espresso estratti.
		/// </summary>
		[Ignore]
		public int TotalCoffeeEspresso { get { return _totalCoffeeEspresso; } set { ChangeProperty(ref _totalCoffeeEspresso, value); } }

		#endregion
		#region TotalCoffeeBrewed property

		/// <summary>
		/// Numero di caffè Brewed estratti.
		/// </summary>
		[Ignore]
		public int TotalCoffeeBrewed { get { return _totalCoffeeBrewed; } set { ChangeProperty(ref _totalCoffeeBrewed, value); } }

		#endregion		
		#region TotalWater property

		/// <summary>
		/// Litri d'acqua consumato (in letture non aggiornata da =-1) .
		/// </summary>
		[Ignore]
		public float TotalWater { get { return _TotalWater; } set { ChangeProperty(ref _TotalWater, value); } }

		#endregion
		#region TotalPower property

		/// <summary>
		/// Energia consumata (in letture non aggiornata da =-1).
		/// </summary>
		[Ignore]
		public float TotalPower { get { return _TotalPower; } set { ChangeProperty(ref _TotalPower, value); } }

		#endregion
		#region SerialNumber property

		/// <summary>
		/// SerialNumber della macchina.
		/// </summary>
		public string SerialNumber { get { return _SerialNumber; } set { ChangeProperty(ref _SerialNumber, value); } }

		#endregion		

		/// <summary>
		/// Restituisce la macchina per id.
		/// </summary>
		public static Task<Machine> GetAsync(IDatabase database, string machineID)
		{
			// The object cast sends the call to the base lookup that takes an object key. Without
			// it, the string overload would call itself.
			return GetAsync(database, (object)machineID);
		}
	}
}
