/*
 * Service contract returning a named asset file as a Stream.
 */
namespace GALVEFEN.MobileFramework
{
    using Services;
    using System.IO;

    public interface IAssetManagerService : IService
    {
        Stream AssetFileFromName(string fileName);
    }
}
