/*
 * Opens a file bundled in the app package's assets by name through the Android context, returning
 * a readable stream.
 */
using Android.Content;
using System.IO;
using GALVEFEN.MobileFramework;

namespace com.bravedor.tallato.Services
{
    class AssetManagerService : IAssetManagerService
    {
        private Context _context;

        public AssetManagerService(Context context)
        {
            _context = context;
        }

        public Stream AssetFileFromName(string fileName)
        {
            return _context.Assets.Open(fileName);
        }
    }
}
