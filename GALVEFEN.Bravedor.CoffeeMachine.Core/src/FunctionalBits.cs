/*
 * Two flags enabling brewing features; both set gives 0x03.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    [Flags]
    public enum FunctionalBits
    {
        None = 0x00,
        BrewCoffeeEnabled = 0x01,
        BrewVaporEnabled = 0x02,
    }
}
