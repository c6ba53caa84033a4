/*
 * Gives Android its database factory service: every CreateInstance call returns a new
 * AndroidDatabase.
 */
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.MobileFramework.Android
{
	public class AndroidDatabaseFactoryService : IDatabaseFactoryService
	{
		public IDatabase CreateInstance ()
		{
			return new AndroidDatabase();
		}
	}
}
