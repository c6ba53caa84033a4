/*
 * Operations on one machine connection: connect and disconnect, raw command and request exchange
 * with two requests returning decoded status structs, recipe and maintenance commands taking brew
 * parameters, indexed parameter reads and writes, and liveness, authorization and pairing checks
 * bounded by a cancellation token and a timeout.
 */
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	/// <summary>
	/// Defines what can be performed on a CoffeeMachine, after that ConnectAsync has been invoked.
	/// </summary>
	public interface ICoffeeMachineConnection
	{
        Task ConnectAsync();
		Task DisconnectAsync();

		Task SendRequestConnectionAsync();
        Task<MachineStatusAndAlarms> SendRequestDataUnoAsync();
		Task<MachineStatusAndMeasures> SendRequestDataZeroAsync();
		/// <summary>
		/// Because of params, callers can pass command bytes inline, as in SendCommandAsync(0x01,
		/// 0x02).
		/// </summary>
		Task SendCommandAsync(params byte[] data);
		Task TurnOn();
		Task TurnOff();
		Task Espresso(CoffeeMachineBrewParams brewParameters);
		Task EspressoLungo(CoffeeMachineBrewParams brewParameters);
		Task HotMilk(CoffeeMachineBrewParams brewParameters);
		Task HotWater(CoffeeMachineBrewParams brewParameters);
		Task Cappuccino(CoffeeMachineBrewParams brewParameters);
		Task LatteMacchiato(CoffeeMachineBrewParams brewParameters);
		Task Descaling();
		Task Rinse();

        Task<uint> ReadParameterAsync(int index);
        Task WriteParameterAsync(int index, uint value);
        Task StopAsync();

        bool IsAlive();
		Task<bool> CheckAuthorizeConnectionAsync(System.Threading.CancellationToken token, System.TimeSpan timeout, string macAddress);
		Task<bool> PairAsync(System.Threading.CancellationToken token, System.TimeSpan timeout, string macAddress);
	}
}
