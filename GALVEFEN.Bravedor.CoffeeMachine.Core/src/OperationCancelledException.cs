/*
 * Exception subclass with only a parameterless constructor, so it carries no message or inner
 * exception.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class OperationCancelledException : Exception  {

        public OperationCancelledException()
        { }
    }
}
