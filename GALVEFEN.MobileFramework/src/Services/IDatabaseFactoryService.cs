using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Service of Database instance factory
	/// </summary>
	/// This service do not specifies the inner implementation how the IDatabase interface is created.
	/// It is a factory that creates a instances of higher level interface to access to database management.
	public interface IDatabaseFactoryService : IService
	{
		/// <summary>
		/// Creates the instance of IDatabase
		/// </summary>
		/// <returns>The IDatabase instance.</returns>
		IDatabase CreateInstance();
	}
}
