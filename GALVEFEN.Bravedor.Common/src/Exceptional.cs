/*
 * Holds either the result of an operation or the exception it threw, and is built only through
 * FromResult or FromError, so HasValue and HasError are always opposites. For a WebException, the
 * HTTP status of its response is kept. Any other error keeps OK, which lets IsWebFault and
 * IsGenericFault split failures by that status.
 */
using System;
using System.Net;

namespace GALVEFEN.Bravedor.Common
{
    public class Exceptional<T>
    {
        public static Exceptional<T> FromResult(T result)
        {
            return new Exceptional<T>(result);
        }

        public static Exceptional<T> FromError(Exception ex)
        {
            return new Exceptional<T>(ex);
        }

        private Exceptional(Exception e)
        {
            HasValue = false;
            HasError = true;
            Error = e;
            if (e is WebException)
            {
                var webe = e as WebException;
                try
                {
                    // If Response is null or not an HttpWebResponse, the 'as' cast gives null and
                    // reading StatusCode throws, so InternalServerError is used instead; a
                    // WebException whose response status is OK still counts as a generic fault.
                    HTTPStatusCode = (webe.Response as HttpWebResponse).StatusCode;
                }
                catch (Exception)
                {
                    HTTPStatusCode = HttpStatusCode.InternalServerError;
                }
            }
            else
                HTTPStatusCode = HttpStatusCode.OK;
        }

        private Exceptional(T result)
        {
            HasValue = true;
            HasError = false;
            Value = result;
            Error = null;
            HTTPStatusCode = HttpStatusCode.OK;
        }

        public bool IsGenericFault()
        {
            return HasError && HTTPStatusCode == HttpStatusCode.OK;
        }

        public bool IsWebFault()
        {
            return HasError && HTTPStatusCode != HttpStatusCode.OK;
        }

        public bool HasValue { get; private set; }

        public bool HasError { get; private set; }

        public HttpStatusCode HTTPStatusCode { get; private set; }

        public Exception Error { get; private set; }

        public T Value { get; private set; }
    }
}
