/*
 * Flag values for output states, one bit per output; bits 0 to 5 sit in the low byte and bits 8 to
 * 14 in the high byte, leaving 0x0040 and 0x0080 unassigned.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [Flags]
    public enum DigitalOutputStates
    {
        None = 0x0000,
        ResistenzaCaldaiaCaffe = 0x0001,
        ResistenzaCaldaiaVapore = 0x0002,
        PompaAcqua = 0x0004,
        MicroPompa = 0x0008,
        Elettrovalvola = 0x0010,
        Buzzer = 0x0020,
        LedAcquaCalda = 0x0100,
        LedLatteCaldo = 0x0200,
        LedCappuccino = 0x0400,
        LedLatteMacchiato = 0x0800,
        LedCaffèLungo = 0x1000,
        LedCaffèCorto = 0x2000,
        LedTazza = 0x4000
    }
}
