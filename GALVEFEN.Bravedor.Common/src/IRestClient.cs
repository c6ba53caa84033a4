namespace GALVEFEN.Bravedor.Common {
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Interface of Rest client that used in IRestService
    /// </summary>
    public interface IRestClient : IDisposable {
        /// <summary>
        /// GET method
        /// </summary>
        /// <param name="url">request URL</param>
        /// <param name="headers">array of KeyValue for header keys and values</param>
        /// <returns>returns an Exceptional byte array</returns>
        Task<Exceptional<byte[]>> GET(string url, KeyValue[] headers);

        /// <summary>
        /// POST method
        /// </summary>
        /// <param name="url">request URL</param>
        /// <param name="body">post body (data)</param>
        /// <param name="headers">array of KeyValue for header keys and values</param>
        /// <returns>returns an Exceptional byte array</returns>
        Task<Exceptional<byte[]>> POST(string url, byte[] body, KeyValue[] headers);

        /// <summary>
        /// PUT method
        /// </summary>
        /// <param name="url">request URL</param>
        /// <param name="body">post body (data)</param>
        /// <param name="headers">array of KeyValue for header keys and values</param>
        /// <returns>returns an Exceptional byte array</returns>
        Task<Exceptional<byte[]>> PUT(string url, byte[] body, KeyValue[] headers);

        /// <summary>
        /// DELETE method
        /// </summary>
        /// <param name="url">request URL</param>
        /// <param name="headers">array of KeyValue for header keys and values</param>
        /// <returns>returns an Exceptional byte array</returns>
        Task<Exceptional<byte[]>> DELETE(string url, KeyValue[] headers);
    }
}
