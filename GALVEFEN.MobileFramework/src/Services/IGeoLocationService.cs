using System;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Exposes access to geolocation services.
	/// </summary>
	public interface IGeoLocationService : IService
	{

		/// <summary>
		/// Raised when the location changes
		/// </summary>
		event EventHandler<GeoLocationChangedEventArgs> LocationChanged;

		/// <summary>
		/// Gets the last known location
		/// </summary>
	    GeoLocation LastKnownLocation { get; }

		/// <summary>
		/// Gets the next location
		/// </summary>
		Task<GeoLocation> NextLocation { get; }
        
	}
}
