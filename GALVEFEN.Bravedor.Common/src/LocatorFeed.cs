/*
 * Fetches a two-level news feed from a remote search API and caches it in a static field. ReadFeed
 * first asks for up to 30 items tagged "homepage", then sends one more search per category found
 * on those items to get up to 10 news entries each. It maps the JSON response types into
 * LocatorCategory and LocatorNews lists. The cached list is returned on every later call until
 * ResetCache runs or a failure clears it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.Common
{
	public static class LocatorFeed
    {
		#region Attributes

        private static readonly string URL_BASE = Environment.GetEnvironmentVariable("BRAVEDOR_SERVER") is string s ? s + "/locator" : "https://www.coffee-locator.example";
		private const int STATUS_OK = 200;
		/// <summary>
		/// Static initializers run in text order, so URL_BASE is already set when this line is
		/// evaluated.
		/// </summary>
		private static readonly string URL_NEWS_SEARCH = URL_BASE + "/locator/v1/inspiring/search";

		public class LocatorNews
		{
			public string Title { get; set; }
			public string Description { get; set; }
			public string ImageURL { get; set; }
		}

		public class LocatorCategory
		{
			public LocatorCategory() {
				News = new List<LocatorNews>();
			}
			public string Id { get; set; }
			public string Title { get; set; }
			public List<LocatorNews> News { get; set; }
		}

		#region Classes Post

		[JsonObject(MemberSerialization.OptIn)]
		public class Paging
		{
			[JsonProperty]
			public int page { get; set; }
			[JsonProperty("page-size")]
			public int page_size { get; set; }
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class Filters
		{
			public Filters() {
				categories = new List<string>();    
			}
			[JsonProperty]
			public List<string> categories { get; set; }
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class SearchRequest
		{
			/// <summary>
			/// A null or empty categories array leaves the filter list empty, as created by the
			/// Filters constructor.
			/// </summary>
			public SearchRequest(string token, string lang, int pg, int pgSize, string[] categories) {
				this.token = token;
				this.lang = lang;
				paging = new Paging() { page=pg, page_size=pgSize };
				filters = new Filters();
				if(categories!=null && categories.Any())
					filters.categories = categories.ToList();
			}
			[JsonProperty]
			public string token { get; set; }
			[JsonProperty]
			public string lang { get; set; }
			[JsonProperty]
			public Paging paging { get; set; }
			[JsonProperty]
			public Filters filters { get; set; }
		}

		#endregion

		#region Classes Response

		[JsonObject(MemberSerialization.OptIn)]
		public class Status
		{
			[JsonProperty]
			public int code { get; set; }
			[JsonProperty]
			public string message { get; set; }
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class Multimedia
		{
			[JsonProperty]
			public string type { get; set; }
			[JsonProperty]
			public string thumb { get; set; }
			[JsonProperty]
			public string src { get; set; }
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class Category
		{
			[JsonProperty]
			public string id { get; set; }
			[JsonProperty]
			public string title { get; set; }
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class Inspiring
		{
			[JsonProperty]
			public string id { get; set; }
			[JsonProperty]
			public string title { get; set; }
			[JsonProperty]
			public string description { get; set; }
			[JsonProperty]
			public List<Multimedia> multimedia { get; set; }
			[JsonProperty]
			public List<Category> categories { get; set; }
			[JsonProperty]
			public int weight { get; set; }

			/// <summary>
			/// Returns the src of the first multimedia entry whose type is exactly "image", or null
			/// if the list is null or has no such entry.
			/// </summary>
			public string GetImageURL() {
				if(multimedia!=null) {
					var image = multimedia.FirstOrDefault((m) => {return m.type=="image";});
					if(image!=null) {
						return image.src;
					}
				}
				return null;
			}
		}

		[JsonObject(MemberSerialization.OptIn)]
		public class SearchResponse
		{
			[JsonProperty]
			public Status status { get; set; }
			[JsonProperty]
			public List<Inspiring> inspirings { get; set; }

		}

		#endregion

		#endregion

        /// <summary>
        /// Null means not loaded yet.
        /// </summary>
        static List<LocatorCategory> locatorCategories = null;

		public static void ResetCache() {
			locatorCategories = null;
		}

		public static async Task<List<LocatorCategory>> ReadFeed(string language, string urlFeed)  {

			try	{

				// The cached list is returned as it is, even when language or urlFeed differ from
				// the call that filled it.
				if (locatorCategories != null)
					return locatorCategories;
				// Swaps the default host in the caller's URL for URL_BASE, so the environment
				// override also applies to URLs passed in.
				urlFeed = urlFeed.Replace("https://www.coffee-locator.example", URL_BASE);
				var sr = new SearchRequest("API_TOKEN_PLACEHOLDER", language, 0, 30, new string[]{ "homepage" });
                locatorCategories = new List<LocatorCategory>();
				SearchResponse res = await RestAPI.GetRequestAsync<SearchResponse>(urlFeed, sr);

				// A non-200 status is turned into an exception with the message "code - message",
				// for example "404 - Not found".
				if(res.status.code==STATUS_OK) {



					foreach(var insp in res.inspirings) {
						// Each category on each item becomes its own entry. A category that
						// appears on two items is added twice and is queried twice.
						foreach(var cat in insp.categories) {




							var lcat = new LocatorCategory() {
								Id = cat.id,
								Title = cat.title
							};



							sr = new SearchRequest("API_TOKEN_PLACEHOLDER", language, 0, 10, new string[]{ lcat.Id });

							var resnews = await RestAPI.GetRequestAsync<SearchResponse>(urlFeed, sr);



							// If this search fails, the category is still added, keeping the empty
							// News list from its constructor.
							if(resnews.status.code==STATUS_OK) {
								lcat.News = resnews.inspirings.Select((n)=>new LocatorNews() {
									Title = n.title,
									Description = n.description,
									ImageURL = n.GetImageURL()
								}).ToList();
							}

                            locatorCategories.Add(lcat);

						}
					}

				} else {
					throw new Exception(string.Format("{0} - {1}", res.status.code, res.status.message));
				}
				
				return locatorCategories;
			}
			catch(Exception ex)	{
				// Clears the cache so a half-built list is not returned on the next call, then
				// rethrows the exception.
				locatorCategories = null;
				throw ex;
			}

		}

    }
}
