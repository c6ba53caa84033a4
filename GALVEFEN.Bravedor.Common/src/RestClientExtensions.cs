/*
 * Wraps the byte-based GET, POST, PUT and DELETE calls of IRestClient so callers send and receive
 * strings, reporting failures as errors inside an Exceptional<String>. Each short overload fixes
 * UTF-8 and forwards to the overload that takes explicit encodings. That overload awaits the
 * client call and passes a failed response's error through unchanged. Otherwise it decodes the
 * whole response body with the given encoding.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.Common
{
    static public class RestClientExtensions
    {
        static public async Task<Exceptional<String>> GETText(this IRestClient client, String url, KeyValue[] headers)
        {
            return await client.GETText(url, Encoding.UTF8, headers);
        }
        static public async Task<Exceptional<String>> GETText(this IRestClient client, String url, Encoding encoding, KeyValue[] headers)
        {
            // The client call sits outside the try block, so an exception it throws reaches the
            // caller; only decoding failures become an error result.
            var rsp = await client.GET(url, headers);
            if (rsp.HasError)
                return Exceptional<String>.FromError(rsp.Error);

            try
            {
                // Decodes the full byte array from offset 0; whether bad bytes throw or are
                // replaced depends on the encoding passed in.
                return Exceptional<String>.FromResult(encoding.GetString(rsp.Value, 0, rsp.Value.Length));
            }
            catch (Exception ex)
            {
                return Exceptional<String>.FromError(ex);
            }
        }

        /// <summary>
        /// Only this short overload takes headers as params, so POST callers may list them inline
        /// or omit them.
        /// </summary>
        static public async Task<Exceptional<String>> POSTText(this IRestClient client, String url, String body, params KeyValue[] headers)
        {
            return await client.POSTText(url, Encoding.UTF8, Encoding.UTF8, body, headers);
        }
        static public async Task<Exceptional<String>> POSTText(this IRestClient client, String url, Encoding reqEncoding, Encoding rspEncoding, String body, KeyValue[] headers)
        {
            try 
            {
                // Unlike GET and DELETE, body encoding and the transport call sit inside the try,
                // so a null body or a throwing client also becomes an error result.
                var data = reqEncoding.GetBytes(body);
                var rsp = await client.POST(url, data, headers);
                if (rsp.HasError)
                    return Exceptional<String>.FromError(rsp.Error);

                return Exceptional<String>.FromResult(rspEncoding.GetString(rsp.Value, 0, rsp.Value.Length));

            }
            catch (Exception ex)
            {
                return Exceptional<String>.FromError(ex);
            }
        }

        static public async Task<Exceptional<String>> PUTText(this IRestClient client, String url, String body, KeyValue[] headers)
        {
            return await client.PUTText(url, Encoding.UTF8, Encoding.UTF8, body, headers);
        }
        /// <summary>
        /// Same flow as POSTText, with request and response encodings chosen separately.
        /// </summary>
        static public async Task<Exceptional<String>> PUTText(this IRestClient client, String url, Encoding reqEncoding, Encoding rspEncoding, String body, KeyValue[] headers)
        {
            try 
            {
                var data = reqEncoding.GetBytes(body);
                var rsp = await client.PUT(url, data, headers);
                if (rsp.HasError)
                    return Exceptional<String>.FromError(rsp.Error);

                return Exceptional<String>.FromResult(rspEncoding.GetString(rsp.Value, 0, rsp.Value.Length));

            }
            catch (Exception ex)
            {
                return Exceptional<String>.FromError(ex);
            }
        }

        static public async Task<Exceptional<String>> DELETEResource(this IRestClient client, String url, KeyValue[] headers)
        {
            return await client.DELETEResource(url, Encoding.UTF8, headers);
        }

        static public async Task<Exceptional<String>> DELETEResource(this IRestClient client, String url, Encoding encoding, KeyValue[] headers)
        {
            // Mirrors GETText: a failed response forwards its error, and an empty body decodes to
            // an empty string.
            var rsp = await client.DELETE(url, headers);
            if (rsp.HasError)
                return Exceptional<String>.FromError(rsp.Error);

            try
            {
                return Exceptional<String>.FromResult(encoding.GetString(rsp.Value, 0, rsp.Value.Length));
            }
            catch (Exception ex)
            {
                return Exceptional<String>.FromError(ex);
            }
        }
    }
}
