/*
 * Flag values for input states, one bit per input so several combine; the low byte uses bits 0 to
 * 6, the high byte bits 8 to 11.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [Flags]
    public enum DigitalInputStates
    {
        None = 0x0000,
        TastoLatteCaldo = 0x0001,
        TastoLatteMacchiato = 0x0002,
        TastoCaffeCorto = 0x0004,
        TastoCaffeLungo = 0x0008,
        TastoCappuccino = 0x0010,
        TastoAcquaCalda = 0x0020,
        Guardia = 0x0040,
        TestaAperta = 0x0100,
        BeccoLatteInserito = 0x0200,
        Rete50Hz = 0x0400,
        Rete60Hz = 0x0800,
    }
}
