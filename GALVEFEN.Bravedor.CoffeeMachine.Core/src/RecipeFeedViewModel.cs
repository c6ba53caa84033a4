/*
 * Backs the recipe stream screen: it sets up a navigation bar with a power button, loads the
 * remote recipe feed and exposes its banner and recipes for binding. The constructor starts the
 * load without awaiting it, so the data fills in later. refreshRecipes sets ShowWait, reads the
 * feed, fetches the banner image, replaces Recipes, clears ShowWait and then starts per-recipe
 * image downloads whose results land on each FeedRecipe. Tapping a recipe opens a modal detail
 * page built from its text, image and video fields.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using GALVEFEN.Bravedor.Common;
using static GALVEFEN.Bravedor.Common.RecipesFeed;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.MVVM;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class RecipeFeedViewModel : BaseViewModel
	{
		public RecipeFeedViewModel() : base(BravedorResources.GetString("NavBar_Stream"), "menu", "menu", new RightButtonsConfig() { RightButton3Image = "power_button" }, true)
		{
			// The constructor carries on once the first await inside the load yields, so the
			// commands below are set before the feed arrives.
			RefreshData();

			CommandToggleOnOff = CreateCommand(async () => await ToggleOnOff());
			CommandBrewRecipe = CreateCommand<FeedRecipe>(async r => await BrewRecipe(r));

			// Visibility is read once here, from the connection state at the moment the page is
			// built.
			NavigationBar.RightButton3Visible = AppContext.Instance.MachineManager.IsConnected;
			NavigationBar.RightButton3Tapped = CommandToggleOnOff;
		}

		private async Task ToggleOnOff()
		{
			if (AppContext.Instance.MachineManager.IsTurnedOn)
				await AppContext.Instance.MachineManager.TurnOffAsync();
			else
				await AppContext.Instance.MachineManager.TurnOnAsync();
		}

		private async Task BrewRecipe(FeedRecipe feedRecipe)
		{
			try
			{
				await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeDetailFromFeedViewModel>("RecipeDetailFromFeed", new RecipeDetailFromFeedViewModel(feedRecipe.Title,feedRecipe.Ingradients,feedRecipe.Instructions,feedRecipe.ImageData,feedRecipe.VideoData));
			}
			catch (Exception ex)
			{
				AppContext.Instance.ShowErrorAsync(ex.Message);
			}
		}

		/// <summary>
		/// async void lets the constructor fire this without awaiting. Any load failure is caught
		/// here: the spinner is hidden and a fixed stream error is shown instead of the exception
		/// text.
		/// </summary>
		private async void RefreshData()
		{
			try
			{
				await refreshRecipes();
			}
			catch (Exception ex)
			{
				ShowWait = false;
				AppContext.Instance.ShowErrorAsync(BravedorResources.GetString("Error_StreamData"));
			}
		}

		private async Task refreshRecipes()
		{
			ShowWait = true;

			var bannerFeedInfo = await RecipesFeed.ReadFeed(BravedorResources.GetString("RecipesURL"), BravedorResources.GetCulture(), null);

			BannerText = WebUtility.UrlDecode(bannerFeedInfo.BannerTitle);

			// The banner image is fetched only while none is held, so a later refresh keeps the
			// first image.
			if (!string.IsNullOrWhiteSpace(bannerFeedInfo.BannerImageURL) && BannerImage == null)
				await Utils.GetHttpImage(bannerFeedInfo.BannerImageURL, r => BannerImage = r);

			Recipes = GetRecipes(bannerFeedInfo);
			ShowWait = false;
			// Runs after ShowWait is cleared, so the list appears before its thumbnails.
			await LazyDownloadNewsImages();
		}

		private bool _ShowWait;
		public bool ShowWait
		{
			get { return _ShowWait; }
			private set { ChangeProperty(ref _ShowWait, value); }
		}

		public string _BannerText;

		public string BannerText
		{
			get { return _BannerText; }
			private set { ChangeProperty(ref _BannerText, value); }
		}

		public byte[] _BannerImage;

		public byte[] BannerImage
		{
			get { return _BannerImage; }
			private set { ChangeProperty(ref _BannerImage, value); }
		}

		public ICommand CommandToggleOnOff { get; set; }
		public ICommand CommandBrewRecipe { get; set; }

		private System.Collections.Generic.List<FeedRecipe> _Recipes = new System.Collections.Generic.List<FeedRecipe>();

		public System.Collections.Generic.List<FeedRecipe> Recipes
		{
			get { return _Recipes; }
			private set { ChangeProperty(ref _Recipes, value); }
		}

		/// <summary>
		/// Only the title is URL-decoded; ImageData stays null until the lazy download fills it.
		/// </summary>
		private System.Collections.Generic.List<FeedRecipe> GetRecipes(RecipeFeed recipeInfos)
		{
			var retValue = new System.Collections.Generic.List<FeedRecipe>();

			foreach (var r in recipeInfos.RecipeList)
			{
				retValue.Add(new FeedRecipe
				{
					Title = WebUtility.UrlDecode(r.Title),
					ImageURL = r.ThumbnailImageURL,
					Description = r.Description,
					Instructions = r.Instructions,
					Ingradients = r.Ingradients,
					MachineData = r.MachineData,
					VideoData = r.VideoData
				});
			}

			return retValue;
		}

		private async Task LazyDownloadNewsImages()
		{
			await Task.Factory.StartNew(() =>
			{
				// Reads the list just assigned to Recipes and skips items with no URL or with data
				// already set. The GetHttpImage calls are not awaited, so the task ends once every
				// request has been issued.
				foreach (var recipe in _Recipes)
					if (!string.IsNullOrWhiteSpace(recipe.ImageURL))
						if (recipe.ImageData == null)
							Utils.GetHttpImage(recipe.ImageURL, r => recipe.ImageData = r);
			});
		}
	}
}
