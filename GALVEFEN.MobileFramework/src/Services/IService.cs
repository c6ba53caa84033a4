namespace GALVEFEN.MobileFramework.Services
{
    /// <summary>
    /// Marker of everything that can be registered in the ServiceManager.
    /// </summary>
    public interface IService
    {
    }
}
