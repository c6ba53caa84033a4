using GALVEFEN.MobileFramework.Bluetooth;
using System;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// This interface must be implemented for each supported bluetooth device (LE/BREDR/both).
	/// </summary>
	public interface ICoffeeMachineEcosystem
	{
		/// <summary>
		/// Se ritorna true, significa che la porta bluetooth è accesa, il permesso di usarla è stato concesso, ed il ciclo di scansione è attivo. In questo caso la lista delle BLE machine può essere popolata.
		/// Se ritorna false, significa che il ciclo di scansione NON è attivo, per presenza di una delle succitate condizioni. In questo caso l'elenco delle macchine
		/// BLE, se mostrato, deve essere cancellato.
		/// </summary>
		bool IsAvailable { get; }

		/// <summary>
		/// Evento scatenato da una macchina da caffe bluetooth rilevata.
		/// </summary>
		event CoffeeMachineDiscoveredEventHandler CoffeeMachineDiscovered;

		/// <summary>
		/// Utilizzare questo metodo per inizializzare la classe, prima di tutto il resto.
		/// </summary>
		Task OpenAsync();

		/// <summary>
		/// Chiude quanto aperto con OpenAsync.
		/// </summary>
		Task CloseAsync();

		/// <summary>
		/// Inizia la ricerca delle macchine da caffe con tecnologia bluetooth presenti. Ogni macchina rilevata viene notificata
		/// tramite l'evento CoffeeMachineDiscovered.
		/// Per fermare la ricerca è necessario invocare StopDiscover.
		/// </summary>
		void StartDiscover();

		/// <summary>
		/// Ferma la ricerca delle macchine da caffe bluetooth presenti.
		/// </summary>
		void StopDiscover();

		/// <summary>
		/// Indica se la ricerca è in corso.
		/// </summary>
		bool IsDiscovering { get; }

		/// <summary>
		/// Avvia la notifica del valore RSSI dei dispositivi.
		/// </summary>
		/// <param name="DeviceRSSIHandler">Invocato con il dispositivo ed il suo valore RSSI.</param>
		void StartFeedRSSI(Action<IBleDevice, int> DeviceRSSIHandler);

		/// <summary>
		/// Termina l'aggiornamento del valore RSSI.
		/// </summary>
		void StopFeedRSSI();
	}
}
