/*
 * Dispensing kinds with byte-sized codes 0x00 to 0x06, zero being Nessuna.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum DispensingType
	{
		Nessuna = 0x00,
		CaffeCorto = 0x01,
		CaffeLungo = 0x02,
		AcquaCalda = 0x03,
		LatteCaldo = 0x04,
		Cappuccino = 0x05,
		LatteMacchiato = 0x06
	}		
}
