/*
 * Declares an empty Schedule class that holds no state.
 */
namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class Schedule
    {
        public Schedule()
        {
        }
    }
}
