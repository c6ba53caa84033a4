/*
 * Numbered machine commands 0 to 9; zero is Nessuno, the empty command.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum MachineCommand
	{
		Nessuno = 0,
		CaffeCorto = 1,
		CaffeLungo = 2,
		Cappuccino = 3,
		LatteMacchiato = 4,
		AcquaCalda = 5,
		LatteCaldo = 6,
		Accensione = 7,
		Spegnimento = 8,
		DecalcificazioneRisciaquo = 9
	}
}
