/*
 * Holds one settable CallDefault flag for a back-press event.
 */
namespace GALVEFEN.MobileFramework.Android
{
    public class BackPressedEventArgs
    {
        public bool CallDefault { get; set; }
    }
}
