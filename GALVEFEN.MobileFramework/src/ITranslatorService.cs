/*
 * Service contract returning a string for an integer resource id.
 */
namespace GALVEFEN.MobileFramework
{
    using Services;

    public interface ITranslatorService :
        IService
    {
        string TranslateFromResourceId(int id);
    }
}
