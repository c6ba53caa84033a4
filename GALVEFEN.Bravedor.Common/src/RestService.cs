/*
 * Hands IRestService callers a new RestClient instance on each call.
 */
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.Common
{
    public class RestService : IRestService
    {
        public IRestClient CreateClient()
        {
            return new RestClient();
        }
    }
}
