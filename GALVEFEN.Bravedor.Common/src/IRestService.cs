namespace GALVEFEN.Bravedor.Common {
    using GALVEFEN.MobileFramework.Services;

    /// <summary>
    /// Interface for service that works with restful protocol
    /// </summary>
    public interface IRestService : IService {
        /// <summary>
        /// Creates the rest client.
        /// </summary>
        /// <returns>The rest client.</returns>
        IRestClient CreateClient();
    }
}
