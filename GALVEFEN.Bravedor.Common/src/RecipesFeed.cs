#define Old
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GALVEFEN.Bravedor.Common
{
    public static class RecipesFeed
    {
        #region Types

        [JsonObject]
        class RecipesRoot
        {
            public Status status { get; set; }
            public List<RecipeData> data { get; set; }
            public string app_title { get; set; }
            public string app_image { get; set; }
        }

        [JsonObject]
        public class Status
        {
            public int code { get; set; }
            public string message { get; set; }
        }

        [JsonObject]
        class RecipeData
        {
            public string title { get; set; }
            [JsonProperty("recipe-thumbnail-image")]
            public string recipe_thumbnail_image_url { get; set; }
            [JsonProperty("details")]
            public string details_url { get; set; }
        }

        [JsonObject]
        public class RecipeDetail
        {
            public Status status { get; set; }
            public string title { get; set; }
            [JsonProperty("recipe-thumbnail-image")]
            public string recipe_thumbnail_image_url { get; set; }
            [JsonProperty("recipe-image-mobile")]
            public string recipe_image_mobile_url { get; set; }
            [JsonProperty("recipe-image-desktop")]
            public string recipe_image_desktop_url { get; set; }
            [JsonProperty("thumbnail-image")]
            public string thumbnail_image_url { get; set; }
            public string categories { get; set; }
            public string ingredients { get; set; }
            public string instructions { get; set; }
            public string video { get; set; }
            [JsonProperty("machine-data")]
            public string machine_data { get; set; }

            [JsonIgnore]
            public byte[] recipe_thumbnail_image { get; set; }
            [JsonIgnore]
            public byte[] recipe_image_mobile { get; set; }
            [JsonIgnore]
            public byte[] recipe_image_desktop { get; set; }
            [JsonIgnore]
            public byte[] thumbnail_image { get; set; }
        }

        [JsonObject]
        public class RecipeFeedData
        {
            public string Title { get; set; }
            public string ThumbnailImageURL { get; set; }
            public string Description { get; set; }
            public string Instructions { get; set; }
            public string Ingradients { get; set; }
            public string MachineData { get; set; }
            public string VideoData { get; set; }
        }

        [JsonObject]
        public class RecipeFeed
        {
            public string BannerTitle { get; set; }
            public string BannerImageURL { get; set; }
            public List<RecipeFeedData> RecipeList { get; set; }
        }

        [JsonObject]
        public class RecipeInfo
        {
            public string title { get; set; }
            [JsonProperty("recipe-thumbnail-image")]
            public string recipe_thumbnail_image_url { get; set; }
            [JsonProperty("details")]
            public string details_url { get; set; }

            [JsonIgnore]
            public byte[] recipe_thumbnail_image { get; set; }

            [JsonIgnore]
            public RecipeDetail details { get; set; }
        }

        #endregion

        #region Methods

        public static void ResetCache()
        {
            recipeFeed = null;
        }

        public static async Task<RecipeFeed> ReadFeed(string urlRecipes, string language, string category)
        {
            try
            {
                if (recipeFeed != null)
                    return recipeFeed;
                urlRecipes = urlRecipes.Replace("https://www.coffee-recipes.example", URL_BASE);
                var recipesRoot = await RestAPI.GetRequestAsync<RecipesRoot>(string.Format(urlRecipes, language));
                if (recipesRoot.status.code != STATUS_OK)
                    throw new Exception(String.Format("Error reading Recipes feed on url '{0}': {1} - {2}", URL, recipesRoot.status.code, recipesRoot.status.message));
                recipeFeed = new RecipeFeed();
                recipeFeed.BannerTitle = recipesRoot.app_title;
                recipeFeed.BannerImageURL = recipesRoot.app_image;
                recipeFeed.RecipeList = new List<RecipeFeedData>();
                foreach (var recipeData in recipesRoot.data)
                {
                    var recipeFeedData = new RecipeFeedData();
                    recipeFeedData.Title = recipeData.title;
                    recipeFeedData.ThumbnailImageURL = recipeData.recipe_thumbnail_image_url;
                    var recipeDetail = await RestAPI.GetRequestAsync<RecipeDetail>(recipeData.details_url);
                    if (recipeDetail.status.code != STATUS_OK)
                        throw new Exception(String.Format("Error reading Recipes feed on url '{0}': {1} - {2}", recipeData.details_url, recipeDetail.status.code, recipeDetail.status.message));
                    recipeFeedData.Description = recipeDetail.categories;
                    recipeFeedData.Ingradients = recipeDetail.ingredients;
                    recipeFeedData.Instructions = recipeDetail.instructions;
                    recipeFeedData.MachineData = recipeDetail.machine_data;
                    recipeFeedData.VideoData = recipeDetail.video;
                    recipeFeed.RecipeList.Add(recipeFeedData);
                    recipeFeedData = null;
                }
                return recipeFeed;
            }
            catch (Exception ex)
            {
                recipeFeed = null;
                throw ex;
            }
        }

        #endregion Methods

        #region Constants

        static readonly string URL_BASE = Environment.GetEnvironmentVariable("BRAVEDOR_SERVER") is string s ? s + "/recipes" : "https://www.coffee-recipes.example";
#if Old
        static readonly string OLD = URL_BASE + "/wps/wcm/connect/bravedor_com/API/ricette_all?subtype=json,bravedor_com/machines_app_json/all/y5";
#endif
        static readonly string URL = URL_BASE + "/wps/wcm/connect/{0}/community/recipes?presentationtemplate=bravedor_com/ricette/lista_ricette_json&subtype=json&categ=bravedor_com/Circolo_Recipes_Category/all,bravedor_com/machines_app_json/all/y5milk";
        const int STATUS_OK = 200;

        #endregion Constants

        #region Locals

        static RecipeFeed recipeFeed;

        #endregion Locals

    }
}
