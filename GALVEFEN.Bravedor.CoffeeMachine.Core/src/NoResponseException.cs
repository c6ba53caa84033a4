/*
 * Exception that passes only a message string to its Exception base.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class NoResponseException : Exception
    {
        public NoResponseException(string message) : base(message)
        {
        }
    }
}
