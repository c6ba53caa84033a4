/*
 * Holds one alarm's time of day, a repeat flag and one on/off flag per weekday, Monday through
 * Sunday.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class AlarmTime
    {
        public DateTime TimeOfDay { get; set; }

        public bool Repeat { get; set; }

        public bool Mon { get; set; }

        public bool Tue { get; set; }

        public bool Wed { get; set; }

        public bool Thu { get; set; }

        public bool Fri { get; set; }

        public bool Sat { get; set; }

        public bool Sun { get; set; }
    }
}
