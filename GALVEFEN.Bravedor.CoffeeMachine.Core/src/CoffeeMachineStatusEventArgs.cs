/*
 * Event payload that carries one MachineState value to its handlers.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CoffeeMachineStatusEventArgs: EventArgs
    {
        public MachineState Status;
    }
}
