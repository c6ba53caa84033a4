/*
 * Flag values for machine alarms, one bit each, so a single value can carry several alarms at
 * once; zero means none.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [Flags]
    public enum Alarms
    {
        Nessuno = 0x0000,
        //Byte 0
        AllarmeBloccoMacchina = 0x0001, //bit 0
        AllarmeInnescoPompa = 0x0002,   //bit 1
        AllarmeSondaTemperaturaCaffe = 0x0004, //bit 2
        AllarmeSondaTemperaturaVapore = 0x0008, //bit 3
        AllarmeMancatoRiscaldamento = 0x0010,  //bit 4
        AllarmeRichiestaDecalcificazione = 0x0020,
    }
}
