// Stand-in for Refractored PagerSlidingTabStrip and RoundedBitmapDisplay: the app only names their namespaces in `using`.
namespace Refractored.PagerSlidingTabStrip { class Marker { } }
namespace RoundedBitmapDisplay { class Marker { } }
