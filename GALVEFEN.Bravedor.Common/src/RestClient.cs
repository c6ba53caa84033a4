/*
 * Sends GET, POST, PUT and DELETE requests through HttpWebRequest and returns each response body
 * as bytes wrapped in an Exceptional, so callers get errors back as values instead of exceptions.
 * Each verb method builds a fresh request and applies the caller's headers through safeSetHeaders.
 * POST and PUT then write any body. Each method reads the response through readAllBytes, which
 * picks its read strategy from the reported content length. The class holds no fields, so calls
 * share no state.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using System.Linq;

namespace GALVEFEN.Bravedor.Common
{
    public class RestClient : IRestClient, IDisposable
    {
        public async Task<Exceptional<byte[]>> GET (string url, KeyValue[] headers)
        {
            try
            {
                var req = WebRequest.CreateHttp(url);
                req.Method = "GET";
                // Headers are applied before the response is requested, because HttpWebRequest
                // rejects header changes once the request has started.
                this.safeSetHeaders(req, headers);

                using (var res = await req.GetResponseAsync())
                using (var stream = res.GetResponseStream())
                {
                    // ContentLength is -1 when the server reports no length, and that value
                    // reaches readAllBytes, which then reads until the stream ends.
                    var bytes = await this.readAllBytes((int)res.ContentLength, stream);
                    return Exceptional<byte[]>.FromResult(bytes);
                }
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try is returned as an error value, including
                // the WebException that GetResponseAsync raises for non-success status codes.
                return Exceptional<byte[]>.FromError(ex);
            }
        }

        public async Task<Exceptional<byte[]>> POST (string url, byte[] body, KeyValue[] headers)
        {
            try
            {
                var req = WebRequest.CreateHttp(url);
                req.Method = "POST";
                // The headers must be set before GetRequestStreamAsync, since obtaining the
                // request stream starts sending the request.
                this.safeSetHeaders(req, headers);
                // With a null body no request stream is opened, so the request is sent without
                // content.
                if (body != null)
                {
                    var outputStream = await req.GetRequestStreamAsync();
                    await this.writeAllBytes(body, outputStream);
                }
                using (var res = await req.GetResponseAsync())
                using (var stream = res.GetResponseStream())
                {
                    var bytes = await this.readAllBytes((int)res.ContentLength, stream);
                    return Exceptional<byte[]>.FromResult(bytes);
                }
            }
            catch(Exception ex)
            {
                return Exceptional<byte[]>.FromError(ex);
            }
        }

        public async Task<Exceptional<byte[]>> PUT(string url, byte[] body, KeyValue[] headers)
        {
            try
            {
                var req = WebRequest.CreateHttp(url);
                req.Method = "PUT";
                this.safeSetHeaders(req, headers);
                if (body != null)
                {
                    var outputStream = await req.GetRequestStreamAsync();
                    await this.writeAllBytes(body, outputStream);
                }
                using (var res = await req.GetResponseAsync())
                using (var stream = res.GetResponseStream())
                {
                    var bytes = await this.readAllBytes((int)res.ContentLength, stream);
                    return Exceptional<byte[]>.FromResult(bytes);
                }
            }
            catch (Exception ex)
            {
                return Exceptional<byte[]>.FromError(ex);
            }
        }

        public async Task<Exceptional<byte[]>> DELETE (string url, KeyValue[] headers)
        {
            try
            {
                var req = WebRequest.CreateHttp(url);
                req.Method = "DELETE";
                this.safeSetHeaders(req, headers);
                
                using (var res = await req.GetResponseAsync())
                using (var stream = res.GetResponseStream())
                {
                    var bytes = await this.readAllBytes((int)res.ContentLength, stream);
                    return Exceptional<byte[]>.FromResult(bytes);
                }
            }
            catch (Exception ex)
            {
                return Exceptional<byte[]>.FromError(ex);
            }
        }

        /// <summary>
        /// The class holds no resources to release, so disposing does nothing.
        /// </summary>
        public void Dispose ()
        {

        }

        private async Task<byte[]> readAllBytes (int length, Stream stream)
        {
            // A negative length means the size is unknown, so the array cannot be preallocated.
            if (length < 0)
            {
                var buffer = new byte[1];
                var ret = new List<byte>();
                // Reads one byte per call until a read returns 0; a 3-byte body takes four calls.
                while (await stream.ReadAsync(buffer, 0, 1) > 0)
                    ret.Add(buffer[0]);
                return ret.ToArray();
            }
            else
            {
                // With a known length, the result array is allocated once at exactly that size.
                var bytes = new byte[length];
                var bufferSize = 1024 * 4;
                var totalBytesRead = 0;
                var remainingBytesToRead = length;
                int bytesRead;
                // Each read asks for at most 4096 bytes, or whatever remains. For length 10000
                // with full reads, the counts are 4096, 4096 and 1808, then a zero-count read
                // returns 0 and ends the loop.
                while ((bytesRead = await stream.ReadAsync(bytes, totalBytesRead, remainingBytesToRead > bufferSize ? bufferSize : remainingBytesToRead)) > 0)
                {
                    totalBytesRead += bytesRead;
                    remainingBytesToRead -= bytesRead;
                }
                return bytes;
            }
        }

        private Task writeAllBytes (byte[] bytes, Stream stream)
        {
            // The whole array is written in a single call.
            return stream.WriteAsync (bytes, 0, bytes.Length);
        }

        private void safeSetHeaders (HttpWebRequest req, KeyValue[] customHeaders)
        {
            if (customHeaders == null)
                return;
            foreach (var h in customHeaders)
            {
                switch (h.Name)
                {
                    // These names are ones HttpWebRequest refuses to set through its Headers
                    // collection, so they are skipped silently. The switch matches names
                    // case-sensitively, so only these exact spellings are caught.
                    case "Connection":
                    case "Content-Length":
                    case "Date":
                    case "Expect":
                    case "Host":
                    case "If-Modified-Since":
                    case "Range":
                    case "Referer":
                    case "Transfer-Encoding":
                    case "Proxy-Connection":
                        break;
                    // Accept and Content-Type are also restricted, but HttpWebRequest has
                    // dedicated properties for them, so their values are set there.
                    case "Accept":
                        req.Accept = h.Value;
                        break;
                    case "Content-Type":
                        req.ContentType = h.Value;
                        break;
                    default:
                        // Any other name goes into the header collection. If a name appears twice,
                        // the indexer keeps the later value.
                        req.Headers[h.Name] = h.Value;
                        break;
                }
            }
        }
    }
}
