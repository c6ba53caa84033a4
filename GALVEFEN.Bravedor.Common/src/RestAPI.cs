/*
 * Wraps a REST client into typed async helpers that send GET, POST, PUT and DELETE requests and
 * deserialize the text reply into T with Json.NET. Every public method fetches the log service and
 * a fresh client from getClient, and disposes the client when its using block ends. The plain
 * variants log any failure and return default(T), or an empty byte array, so a failed request
 * looks the same to the caller as a null reply. The Ex variants return an Exceptional<T> that
 * carries either the result or the error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;

using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.Common
{
	public static class RestAPI
	{
		/// <summary>
		/// Serializes json and sends it by POST with the JSON content type, then deserializes the
		/// reply body into T.
		/// </summary>
		public static async Task<T> GetRequestAsync<T>(string url, object json)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var jsonData = JsonConvert.SerializeObject(json);

				var t = await client.POSTText(url, jsonData, KeyValue.ContentType.Json);

				var v = default(T);

				// On a transport error only t.Error is read and t.Value is ignored; the caller
				// gets default(T), for example null for a class or 0 for an int.
				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				// A malformed body is caught here so the method never throws on bad JSON; v keeps
				// default(T) because the assignment never completes.
				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Posts the parameters form-encoded rather than as JSON. A call that passes only a url
		/// binds to the one-argument overload, because a normal-form match beats the params
		/// expansion.
		/// </summary>
		public static async Task<T> GetRequestAsync<T>(string url, params Parameter[] parameters)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				// A null Value becomes an empty string before encoding, so dataValueEncode never
				// escapes null. Example: Name "q" with Value "a b" gives "q=a%20b". An empty
				// parameters array gives an empty body.
				var jsonData = dataValueEncode(parameters.Select(p => new KeyValue { Name = p.Name, Value = p.Value != null ? p.Value.ToString() : "" }).ToArray());

				var t = await client.POSTText(url, jsonData, KeyValue.ContentType.Form);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Sends a GET with no headers, passing null for them.
		/// </summary>
		public static async Task<T> GetRequestAsync<T>(string url)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var t = await client.GETText(url, null);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Non-generic overload that returns the raw body bytes. An empty array can mean either a
		/// failed request or an empty body.
		/// </summary>
		public static async Task<byte[]> GetRequestAsync(string url)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var t = await client.GET(url, null);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return new byte[] { };
				}

				return t.Value;
			}
		}

		/// <summary>
		/// Same as the header-less GET, but forwards the given headers to GETText.
		/// </summary>
		public static async Task<T> GetRequestAsync<T>(string url, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var t = await client.GETText(url, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Serializes json and sends it by PUT with the caller's headers, deserializing the reply
		/// the same way as the GET overloads.
		/// </summary>
		public static async Task<T> PutRequestAsync<T>(string url, object json, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var jsonData = JsonConvert.SerializeObject(json);

				var t = await client.PUTText(url, jsonData, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Serializes json and sends it by POST with the caller's headers instead of a fixed
		/// content type.
		/// </summary>
		public static async Task<T> PostRequestAsync<T>(string url, object json, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var jsonData = JsonConvert.SerializeObject(json);

				var t = await client.POSTText(url, jsonData, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Sends a DELETE and still deserializes the reply body into T; an empty or non-JSON body
		/// yields default(T).
		/// </summary>
		public static async Task<T> DeleteRequestAsync<T>(string url, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var t = await client.DELETEResource(url, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.DeleteRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return v;
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.DeleteRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);
				}

				return v;
			}
		}

		/// <summary>
		/// Unlike the other Ex methods, the GETText call is inside the try as well. Any exception
		/// from the client or from Json.NET is logged and replaced by a generic "Connection Error"
		/// exception, while a reported HasError passes t.Error through unchanged.
		/// </summary>
		public static async Task<Exceptional<T>> GetRequestAsyncEx<T>(string url, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var v = default(T);

				try
				{
					var t = await client.GETText(url, headers);

					if (t.HasError)
					{
						log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

						return Exceptional<T>.FromError(t.Error);
					}

					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);

					return Exceptional<T>.FromError(new Exception("Connection Error"));
				}

				return Exceptional<T>.FromResult(v);
			}
		}

		/// <summary>
		/// A deserialization failure returns the original exception inside Exceptional. Exceptions
		/// thrown by SerializeObject or PUTText are outside the try and reach the caller.
		/// </summary>
		public static async Task<Exceptional<T>> PutRequestAsyncEx<T>(string url, object json, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var jsonData = JsonConvert.SerializeObject(json);

				var t = await client.PUTText(url, jsonData, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return Exceptional<T>.FromError(t.Error);
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);

					return Exceptional<T>.FromError(ex);
				}

				return Exceptional<T>.FromResult(v);
			}
		}

		/// <summary>
		/// Same error handling as PutRequestAsyncEx, but sends the body by POST.
		/// </summary>
		public static async Task<Exceptional<T>> PostRequestAsyncEx<T>(string url, object json, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var jsonData = JsonConvert.SerializeObject(json);

				var t = await client.POSTText(url, jsonData, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return Exceptional<T>.FromError(t.Error);
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.GetRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);

					return Exceptional<T>.FromError(ex);
				}

				return Exceptional<T>.FromResult(v);
			}
		}

		/// <summary>
		/// Wraps the DELETE reply like the other Ex methods; exceptions from DELETEResource itself
		/// are not caught.
		/// </summary>
		public static async Task<Exceptional<T>> DeleteRequestAsyncEx<T>(string url, params KeyValue[] headers)
		{
			var log = ServiceManager.GetService<ILogService>();

			using (var client = getClient())
			{
				var t = await client.DELETEResource(url, headers);

				var v = default(T);

				if (t.HasError)
				{
					log.Trace("RestAPI.DeleteRequestAsync: exception on URL[{0}] Info [{1}]", url, t.Error.Message);

					return Exceptional<T>.FromError(t.Error);
				}

				try
				{
					v = JsonConvert.DeserializeObject<T>(t.Value);
				}
				catch (Exception ex)
				{
					log.Trace("RestAPI.DeleteRequestAsync: exception on URL[{0}] Info [{1}]", url, ex.Message);

					return Exceptional<T>.FromError(ex);
				}

				return Exceptional<T>.FromResult(v);
			}
		}

		private static string urlEncode(string url, params KeyValue[] args)
		{
			if (args == null || args.Length < 1) return url;

			var s = dataEncode(args);

			if (!url.Contains("?")) return url + "?" + s;

			return url + "&" + s;
		}

		private static string dataEncode(params KeyValue[] args)
		{
			// This guard is needed because Aggregate without a seed throws on an empty sequence.
			if (args == null || args.Length < 1) return "";

			// Joins the name=value pairs first and then escapes the whole string, so "=" and "&"
			// stay literal. Example: a=1 and b="x y" give "a=1&b=x%20y".
			return Uri.EscapeUriString(args.Select(a => a.Name + "=" + a.Value).Aggregate((t, k) => t + "&" + k));
		}

		private static string dataValueEncode(params KeyValue[] args)
		{
			if (args == null || args.Length < 1) return "";

			// Only values are escaped, each on its own, so "&" or "=" inside a value cannot split
			// a pair; names are used as given.
			return args.Select(a => a.Name + "=" + Uri.EscapeDataString(a.Value)).Aggregate((t, k) => t + "&" + k);
		}


		private static IRestClient getClient()
		{
			// When no IRestService is registered, a new RestService is built on every call, and
			// each request gets its own client from it.
			IRestService service =  ServiceManager.HasService<IRestService>() ? ServiceManager.GetService<IRestService>() : new RestService();

			return service.CreateClient();
		}
	}
}
