/*
 * Machine state codes 0 to 24, carried in MachineStatusAndMeasures.Stato; a default struct reads
 * as 0, Sconosciuto. Values are contiguous with no gaps, so a raw byte above 24 has no named
 * member.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public enum MachineState
	{
		Sconosciuto = 0,
		MacchinaSpenta = 1,
		AccensioneInCorso = 2,
		Programmazione = 3,
		ProgrammazioneTemperatura = 4,
		ProgrammazionePowerSave = 5,
		Pronta = 6,
		ErogazionePreInfusione = 7,
		ErogazionePausaPreInfusione = 8,
		ErogazioneCaffe = 9,
		ErogazioneFine = 10,
		Decalcificazione = 11,
		DecalcificazioneErogazioneAcqua = 12,
		DecalcificazionePausa = 13,
		DecalcificazioneFine = 14,
		Risciacquo = 15,
		RisciacquoErogazioneAcqua = 16,
		RisciacquoPausa = 17,
		RisciacquoFine = 18,
		VaporeAttesa = 19,
		VaporeErogazione = 20,
		VaporeFine = 21,
		AcquaCaldaAttesa = 22,
		AcquaCaldaErogazione = 23,
		AcquaCaldaFine = 24
	}
}
