/*
 * Working mode codes with explicit values; 6 is skipped, so a raw 6 matches no member.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum WorkingMode
	{
		ModoOff = 0,
		ModoAccensione = 1,
		ModoProgrammazione = 2,
		ModoErogazioneCaffe = 3,
		ModoDecalcificazione = 4,
		ModoRisciacquo = 5,
		ModoErogazioneVapore = 7,
		ModoErogazioneAcquaCalda = 8
	}
}
