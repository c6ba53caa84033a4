/*
 * Exception subclass whose only constructor takes no arguments and sets no message.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class TimeOutException : Exception
    {
        
        public TimeOutException()
        { }
    }
}
