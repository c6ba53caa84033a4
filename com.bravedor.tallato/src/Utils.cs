/*
 * Static helpers for the app's Android UI: looking up resources by name, toggling visibility and
 * the loader, applying fonts and texts, animator callbacks, opening a bundled PDF and, mostly,
 * loading bitmaps. Bitmaps are decoded in two passes. The first pass reads only the bounds into
 * BitmapFactory.Options, then CalculateInSampleSize picks a power-of-two sample size and the
 * second pass decodes the pixels. InitializeImageCache fills private static dictionaries keyed by
 * recipe type, capsule ID or page index. The high-res, capsule, descaling and walkthrough getters
 * index those dictionaries directly, so they need it to have run first. Quantity and temperature
 * images are decoded again on every call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.IO;
using Android.Graphics.Drawables;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using System.Reflection;

namespace com.bravedor.tallato
{
	/// <summary>
	/// Holds only static state, so every cached bitmap below is shared by all activities for the
	/// life of the process.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// Recipe images decoded at full resource size, filled by InitializeImageCache and refilled
		/// one by one by GetRecipeImage when an entry is null.
		/// </summary>
		static Dictionary<RecipeTypeEnum, Bitmap> RecipeImages = new Dictionary<RecipeTypeEnum, Bitmap>();
		/// <summary>
		/// Recipe images passed through LoadScaledDownBitmapFromResourceAsync, read by
		/// GetRecipeImageHighRes.
		/// </summary>
		static Dictionary<RecipeTypeEnum, Bitmap> RecipeImagesHighRes = new Dictionary<RecipeTypeEnum, Bitmap>();
		/// <summary>
		/// Capsule images keyed by upper-case capsule ID strings such as "BRAZIL"; a lookup must
		/// match that spelling exactly.
		/// </summary>
		static Dictionary<string, Bitmap> CapsuleImages = new Dictionary<string, Bitmap>();
		/// <summary>
		/// Descaling page images keyed by zero-based page index 0 to 7.
		/// </summary>
		static Dictionary<int, Bitmap> DescalingPageImages = new Dictionary<int, Bitmap>();
		static Dictionary<int, Bitmap> MilkSpoutPageImages = new Dictionary<int, Bitmap>();
		/// <summary>
		/// Walkthrough page images keyed by zero-based page index 0 to 9; the index order does not
		/// follow the numbering in the drawable names.
		/// </summary>
		static Dictionary<int, Bitmap> WalkthroughPageImages = new Dictionary<int, Bitmap>();
		/// <summary>
		/// Cache for the two LoadScaledDownBitmapForDisplay overloads, keyed by the caller's
		/// imageId; nothing in this class removes entries, so a cached bitmap stays referenced
		/// while the process lives.
		/// </summary>
		static Dictionary<string, Bitmap> bitmapCache = new Dictionary<string, Bitmap>();

		/// <summary>Font weights of the bold and light texts.</summary>
		public const int FONT_MONT_BOLD = 700, FONT_MONT_LIGHT = 300;




		/// <summary>
		/// Shorthand for ResourceIdOf with the "drawable" kind, so a file name like "icon.png"
		/// resolves to the drawable "icon".
		/// </summary>
		public static int DrawableIdOf(string resource, Context ctx)
		{
			return ResourceIdOf (resource, "drawable", ctx);
		}

		/// <summary>
		/// Android resource identifiers carry no file extension, so the text after the last dot is
		/// dropped first. For example, "logo.v2.png" becomes "logo.v2". GetIdentifier returns 0
		/// when no resource of that name and kind exists in the app package.
		/// </summary>
		public static int ResourceIdOf(string resource, string kind, Context ctx)
		{
			var idx = resource.LastIndexOf('.');
			if (idx >= 0)
				resource = resource.Substring(0, idx);
			
			return ctx.Resources.GetIdentifier (resource, kind, ctx.PackageName);
		}

		/// <summary>
		/// Maps false to Gone rather than Invisible, so a hidden view also gives up its layout
		/// space.
		/// </summary>
		public static ViewStates BoolToViewStates(bool flag)
		{
			return flag ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Showing makes the background visible and starts a freshly loaded rotate_animation on
		/// imageLoader. Hiding only sets the background to Gone.
		/// </summary>
		public static void ShowLoader(Android.App.Activity act, ImageView imageLoader, View background, bool visibility)
		{
			if (visibility)
			{
				background.Visibility = ViewStates.Visible;

				var rotateAnimation = AnimationUtils.LoadAnimation(act, Resource.Animation.rotate_animation);
				imageLoader.StartAnimation(rotateAnimation);
			}
			else
				background.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Downloads the whole response into memory with WebClient before decoding. The decoded
		/// bitmap is copied into a mutable ARGB_8888 bitmap so callers can draw on it.
		/// DecodeByteArray returns null for bytes it cannot decode, and the Copy call then throws.
		/// </summary>
		public static async Task<Bitmap> getImagFromUrl(string url)
		{
			var webClient = new WebClient();
			byte[] imgBytes = webClient.DownloadData(url);

			return BitmapFactory.DecodeByteArray(imgBytes, 0, imgBytes.Length).Copy(Bitmap.Config.Argb8888, true);
		}

		/// <summary>
		/// Recycles the bitmap of an image view.
		/// </summary>
		/// <returns><c>true</c>, if bitmap was recycled, <c>false</c> otherwise.</returns>
		public static async Task<bool> RecycleBitmap(ImageView imageView)
		{
			// Stays true when there is nothing to recycle; only an exception turns it false.
			var flag = true;

			try
			{
				var bitmapDrawable = imageView.Drawable as BitmapDrawable;

				if (bitmapDrawable != null && bitmapDrawable.Bitmap != null && !bitmapDrawable.Bitmap.IsRecycled)
				{
					// The view is cleared before Recycle so it never tries to draw a bitmap whose
					// pixels were already freed.
					imageView.SetImageDrawable(null);

					bitmapDrawable.Bitmap.Recycle();
					bitmapDrawable = null;
				}
			}
			catch 
			{
				flag = false;
			}

			return await Task.FromResult(flag);
		}
		
		/// <summary>
		/// Returns a new bitmap sized to the rotated bounds, e.g. 200x100 turned by 90 degrees
		/// gives 100x200; the filter flag smooths the resampled pixels. The source bitmap is left
		/// untouched and stays the caller's to recycle.
		/// </summary>
		public static async Task<Bitmap> RotateImageAsync(Bitmap bmp, float angle)
		{

			var matrix = new Matrix();
			matrix.PostRotate(angle);

			var rotatedBmpReference =
				Bitmap.CreateBitmap(bmp, 0, 0, bmp.Width, bmp.Height, matrix, true);

			return rotatedBmpReference;
		}

		/// <summary>
		/// Reads only the image header from the file, so no pixel memory is allocated for this
		/// calculation.
		/// </summary>
		public static async Task<int> GetScaleFor(string path, int boundsX, int boundsY)
		{
			var imageOpts = new BitmapFactory.Options 
			{
				InJustDecodeBounds = true
			};

			// With InJustDecodeBounds set, the decode yields no bitmap and only fills OutWidth and
			// OutHeight on imageOpts.
			await BitmapFactory.DecodeFileAsync(path, imageOpts);

			var w = (float)imageOpts.OutWidth / (float)boundsX;
			var h = (float)imageOpts.OutHeight / (float)boundsY;
			
			// The smaller of the two ratios is rounded to the nearest whole number. For example, a
			// 1200x800 file in 400x400 bounds gives ratios 3 and 2, so the scale is 2; ratios of
			// 1.4 would round down to 1.
			var scale = (float)Math.Round(Math.Min(w, h));

			// Images smaller than the bounds give a ratio below 1, which is lifted to 1 so the
			// result can serve as a sample size that never enlarges.
			if (scale < 1f)
				scale = 1f;
			
			return (int)scale;
		}

		/// <summary>
		/// Expects options already filled by a bounds-only decode; with OutWidth and OutHeight at 0
		/// the first check fails and 1 is returned. Example: a 2000x1500 image with a 500x500
		/// request gives halves 1000 and 750, the size doubles once to 2 because 375 is not above
		/// 500, and decoding yields 1000x750.
		/// </summary>
		public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			//TL;DR
			//if the width and height are greater than reqWidth or reqHeight, we divide width and height by 2, 
			//then we keep dividing width and height by 2 in increasing powers (inSampleSize) until it is equal or less than reqWidth or reqHeight

			float rawHeight = options.OutHeight;
			float rawWidth = options.OutWidth;
			// Kept as a double so the loop's divisions are not truncated to integers.
			double inSampleSize = 1;

			if (rawHeight > reqHeight || rawWidth > reqWidth) 
			{
				int halfHeight = (int)(rawHeight / 2); 
				int halfWidth = (int)(rawWidth / 2);

				// Calculate the largest inSampleSize value that is a power of 2 and keeps both
				// height and width larger than the requested height and width.
				while ((halfHeight / inSampleSize) > reqHeight 
					&& (halfWidth / inSampleSize) > reqWidth) {
					inSampleSize *= 2;
				}
			}

			return (int)inSampleSize;
		}

		/// <summary>
		/// Shares bitmapCache with the synchronous overload, so an image cached by either is
		/// returned by both. Passing useCache false skips both the lookup and the store.
		/// </summary>
		public static async Task<Bitmap> LoadScaledDownBitmapForDisplayAsync(string imageId, byte[] imageData, bool useCache = true)
		{
			if (useCache && bitmapCache.ContainsKey(imageId))
				return await Task.FromResult(bitmapCache[imageId]);

			var options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			// The bounds-only pass; the requested size passed next is half the raw height as the
			// width and half the raw width as the height.
			await BitmapFactory.DecodeByteArrayAsync(imageData, 0, imageData.Length, options);

			// Calculate inSampleSize
			options.InSampleSize = CalculateInSampleSize(options, options.OutHeight >> 1, options.OutWidth >> 1);

			// Decode bitmap with inSampleSize set
			options.InJustDecodeBounds = false;

			var bitmap = await BitmapFactory.DecodeByteArrayAsync(imageData, 0, imageData.Length, options);

			if (useCache)
				bitmapCache[imageId] = bitmap;

			return bitmap;
		}

		/// <summary>
		/// Blocking counterpart of LoadScaledDownBitmapForDisplayAsync with the same cache and the
		/// same sizing, for callers that cannot await.
		/// </summary>
		public static Bitmap LoadScaledDownBitmapForDisplay(string imageId, byte[] imageData, bool useCache = true)
		{
			if (useCache && bitmapCache.ContainsKey(imageId))
				return bitmapCache[imageId];

			var options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

			// Calculate inSampleSize
			options.InSampleSize = CalculateInSampleSize(options, options.OutHeight >> 1, options.OutWidth >> 1);

			// Decode bitmap with inSampleSize set
			options.InJustDecodeBounds = false;

			var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

			if (useCache)
				bitmapCache[imageId] = bitmap;

			return bitmap;
		}
		/// <summary>
		/// Same two-pass decode as LoadScaledDownBitmapForDisplay but without touching bitmapCache,
		/// so each call allocates a new bitmap.
		/// </summary>
		public static Bitmap LoadBitmap(byte[] imageData)
		{
			var options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

			// Calculate inSampleSize
			options.InSampleSize = CalculateInSampleSize(options, options.OutHeight >> 1, options.OutWidth >> 1);

			// Decode bitmap with inSampleSize set
			options.InJustDecodeBounds = false;

			return BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
		}

		/// <summary>
		/// Requests a quarter of each raw side, which unlike the halved requests can lower the
		/// resolution. For example, an 800x600 drawable gives requests of 150 wide and 200 high.
		/// Its halves 400 and 300 exceed them, so the sample size becomes 2, then 300/2 is not
		/// above 200, and decoding yields 400x300.
		/// </summary>
		public static async Task<Bitmap> LoadScaledDownBitmapFromResourceAsync(Android.Content.Res.Resources res, int resourceId)
		{
			var options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};

			await BitmapFactory.DecodeResourceAsync(res, resourceId, options);

			// Calculate inSampleSize
			options.InSampleSize = CalculateInSampleSize(options, options.OutHeight >> 2, options.OutWidth >> 2);
			
			// Decode bitmap with inSampleSize set
			options.InJustDecodeBounds = false;
			
			return await BitmapFactory.DecodeResourceAsync(res, resourceId, options);
		}

		/// <summary>
		/// Converts the HTML markup into styled text for a TextView, using the platform's default
		/// parsing mode.
		/// </summary>
		public static Android.Text.ISpanned HtmlToTextFormatted(string html)
		{
			return Android.Text.Html.FromHtml(html);
		}

		/// <summary>
		/// Decodes a new bitmap on every call; nothing here caches it.
		/// </summary>
		public static Bitmap GetPlaceholderImage(Android.Content.Res.Resources resources)
		{
			return BitmapFactory.DecodeResource(resources, Resource.Drawable.personalisation_icon); 
		}

		/// <summary>
		/// Each entry is decoded only when its key is absent, so calling this again costs little
		/// and only fills what is still missing. The low-res recipe entries are decoded at full
		/// size, while the high-res, capsule and page entries go through
		/// LoadScaledDownBitmapFromResourceAsync.
		/// </summary>
		public static async Task InitializeImageCache(Android.Content.Res.Resources resources)
		{
			try
			{
				if (!RecipeImages.ContainsKey(RecipeTypeEnum.AmericanCoffee))
					RecipeImages[RecipeTypeEnum.AmericanCoffee] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_A); 

				if (!RecipeImages.ContainsKey(RecipeTypeEnum.Espresso))
					RecipeImages[RecipeTypeEnum.Espresso] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_2); 

				if (!RecipeImages.ContainsKey(RecipeTypeEnum.DoubleEspresso))
					RecipeImages[RecipeTypeEnum.DoubleEspresso] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_3); 
				
				if (!RecipeImages.ContainsKey(RecipeTypeEnum.Cappuccino))
					RecipeImages[RecipeTypeEnum.Cappuccino] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_4); 
				
				if (!RecipeImages.ContainsKey(RecipeTypeEnum.Macchiato))
					RecipeImages[RecipeTypeEnum.Macchiato] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Milk_MilkQuantity_2); 
				
				if (!RecipeImages.ContainsKey(RecipeTypeEnum.Americano))
					RecipeImages[RecipeTypeEnum.Americano] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Water_WaterQuantity_2);

				//high res versions
				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.AmericanCoffee))
					RecipeImagesHighRes[RecipeTypeEnum.AmericanCoffee] =  await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Coffee_CoffeeQuantity_A); 

				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.Espresso))
					RecipeImagesHighRes[RecipeTypeEnum.Espresso] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Coffee_CoffeeQuantity_2); 

				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.DoubleEspresso))
					RecipeImagesHighRes[RecipeTypeEnum.DoubleEspresso] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Coffee_CoffeeQuantity_3); 
				
				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.Cappuccino))
					RecipeImagesHighRes[RecipeTypeEnum.Cappuccino] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Coffee_CoffeeQuantity_4); 
				
				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.Macchiato))
					RecipeImagesHighRes[RecipeTypeEnum.Macchiato] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Milk_MilkQuantity_3);
				
				if (!RecipeImagesHighRes.ContainsKey(RecipeTypeEnum.Americano))
					RecipeImagesHighRes[RecipeTypeEnum.Americano] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Water_WaterQuantity_3);

				if (!CapsuleImages.ContainsKey("DECAFFEINATED"))
					CapsuleImages["DECAFFEINATED"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Decafeinated); 
		
				if (!CapsuleImages.ContainsKey("ETHIOPIA"))
					CapsuleImages["ETHIOPIA"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Ethiopia); 
				
				if (!CapsuleImages.ContainsKey("GUATEMALA"))
					CapsuleImages["GUATEMALA"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Guatemala); 
				
				if (!CapsuleImages.ContainsKey("LUNGO"))
					CapsuleImages["LUNGO"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Lungo); 
				
				if (!CapsuleImages.ContainsKey("BRAZIL"))
					CapsuleImages["BRAZIL"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Brazil); 
				
				if (!CapsuleImages.ContainsKey("MEDIUMROAST"))
					CapsuleImages["MEDIUMROAST"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_MediumRoast); 
				
				if (!CapsuleImages.ContainsKey("DARKROAST"))
					CapsuleImages["DARKROAST"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_DarkRoast); 
				
				if (!CapsuleImages.ContainsKey("IDILLYUM"))
					CapsuleImages["IDILLYUM"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_IDilyum); 
				
				if (!CapsuleImages.ContainsKey("INDIA"))
					CapsuleImages["INDIA"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_India); 
				
				if (!CapsuleImages.ContainsKey("COLOMBIA"))
					CapsuleImages["COLOMBIA"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_Colombia); 
				
				if (!CapsuleImages.ContainsKey("COSTARICA"))
					CapsuleImages["COSTARICA"] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.iiCapsule_CostaRica); 
				
				
				// Descaling pages map index 0 to 7 onto drawables Descaling_1 to Descaling_8.
				if (!DescalingPageImages.ContainsKey(0))
					DescalingPageImages[0] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_1); 
				
				if (!DescalingPageImages.ContainsKey(1))
					DescalingPageImages[1] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_2); 
				
				if (!DescalingPageImages.ContainsKey(2))
					DescalingPageImages[2] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_3); 
				
				if (!DescalingPageImages.ContainsKey(3))
					DescalingPageImages[3] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_4); 
				
				if (!DescalingPageImages.ContainsKey(4))
					DescalingPageImages[4] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_5); 
				
				if (!DescalingPageImages.ContainsKey(5))
					DescalingPageImages[5] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_6); 
				
				if (!DescalingPageImages.ContainsKey(6))
					DescalingPageImages[6] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_7); 
				
				if (!DescalingPageImages.ContainsKey(7))
					DescalingPageImages[7] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.Descaling_8); 

				// Walkthrough indexes do not follow the drawable numbering; for example, index 1
				// uses walkthrough_3 and index 9 uses walkthrough_2.
				if (!WalkthroughPageImages.ContainsKey(0))
					WalkthroughPageImages[0] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_01); 
				
				if (!WalkthroughPageImages.ContainsKey(1))
					WalkthroughPageImages[1] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_3); 
				
				if (!WalkthroughPageImages.ContainsKey(2))
					WalkthroughPageImages[2] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_4); 
				
				if (!WalkthroughPageImages.ContainsKey(3))
					WalkthroughPageImages[3] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_5_german); 
				
				if (!WalkthroughPageImages.ContainsKey(4))
					WalkthroughPageImages[4] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_6); 
				
				if (!WalkthroughPageImages.ContainsKey(5))
					WalkthroughPageImages[5] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_7); 
				
				if (!WalkthroughPageImages.ContainsKey(6))
					WalkthroughPageImages[6] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_8); 
				
				if (!WalkthroughPageImages.ContainsKey(7))
					WalkthroughPageImages[7] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_9); 
				
				if (!WalkthroughPageImages.ContainsKey(8))
					WalkthroughPageImages[8] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_11); 
				
				if (!WalkthroughPageImages.ContainsKey(9))
					WalkthroughPageImages[9] = await LoadScaledDownBitmapFromResourceAsync(resources, Resource.Drawable.walkthrough_2); 
			}
			catch(Exception ex)
			{
				// An exception stops the sequence and is only logged, so every entry after the
				// failing one stays missing until the next call; their getters would then throw.
				AppContext.Instance.LogService.Trace($"InitializeImageCache: exception {ex.Message}");
			}
		}

		/// <summary>
		/// Three outcomes: a type never cached yields a 1x1 Alpha8 bitmap; a null entry is decoded
		/// again for the six known recipe types; otherwise the cached bitmap is returned.
		/// </summary>
		public static Bitmap GetRecipeImage(RecipeTypeEnum recipeType, Android.Content.Res.Resources resources)
		{    	
			if (!RecipeImages.ContainsKey(recipeType))
				return Bitmap.CreateBitmap(1, 1, Bitmap.Config.Alpha8);
			
			// Each branch below compares against one recipe type, so only the requested entry is
			// redecoded, using the same drawables as InitializeImageCache.
			if (RecipeImages[recipeType] == null)
			{
				try
				{
					if (recipeType == RecipeTypeEnum.AmericanCoffee)
						RecipeImages[RecipeTypeEnum.AmericanCoffee] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_A); 
				
					if (recipeType == RecipeTypeEnum.Espresso)
						RecipeImages[RecipeTypeEnum.Espresso] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_2); 
					
					if (recipeType == RecipeTypeEnum.DoubleEspresso)
						RecipeImages[RecipeTypeEnum.DoubleEspresso] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_3); 
					
					if (recipeType == RecipeTypeEnum.Cappuccino)
						RecipeImages[RecipeTypeEnum.Cappuccino] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Coffee_CoffeeQuantity_4); 
					
					if (recipeType == RecipeTypeEnum.Macchiato)
						RecipeImages[RecipeTypeEnum.Macchiato] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Milk_MilkQuantity_2); 
					
					if (recipeType == RecipeTypeEnum.Americano)
						RecipeImages[RecipeTypeEnum.Americano] = BitmapFactory.DecodeResource(resources, Resource.Drawable.Water_WaterQuantity_2);
				}
				catch(Exception)
				{

				} 
			}
			
			// Falls back to the 1x1 Alpha8 bitmap if redecoding also left the entry null.
			return RecipeImages[recipeType] ?? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Alpha8);
		}
		
		/// <summary>
		/// Direct indexer access, so a recipe type not stored by InitializeImageCache throws
		/// KeyNotFoundException instead of returning a placeholder.
		/// </summary>
		public static Bitmap GetRecipeImageHighRes(RecipeTypeEnum recipeType, Android.Content.Res.Resources resources)
		{    	
			return RecipeImagesHighRes[recipeType];
		}

		/// <summary>
		/// Also throws KeyNotFoundException for an ID not stored by InitializeImageCache; only the
		/// eleven upper-case IDs listed there are present.
		/// </summary>
		public static Bitmap GetCapsuleImage(string capsuleID, Android.Content.Res.Resources resources)
		{    	
			return CapsuleImages[capsuleID];
		}

		/// <summary>
		/// Returns a drawable resource ID rather than a bitmap. Only six capsules have a radar
		/// image, and every other ID, including those cached by InitializeImageCache such as
		/// "LUNGO", yields 0, which is not a valid resource ID.
		/// </summary>
		public static int GetCapsuleRadarImageResource (string capsuleID)
		{
			switch (capsuleID) 
			{
			case "BRAZIL":
				return Resource.Drawable.Beans_05;
				
			case "COLOMBIA":
				return Resource.Drawable.Beans_02;
				
			case "COSTARICA":
				return Resource.Drawable.Beans_03;
				
			case "ETHIOPIA":
				return Resource.Drawable.Beans_01;
				
			case "GUATEMALA":
				return Resource.Drawable.Beans_04;
				
			case "INDIA":
				return Resource.Drawable.Beans_06;
				
			default:
				return 0;
			}
		}
					

		/// <summary>
		/// The useBN flag picks the _BN variant of each drawable. The default label sits with
		/// Espresso, so any unlisted CoffeeQuantity value shows the Q2 image.
		/// </summary>
		public static Bitmap GetCoffeeBrewedQuantityImage(CoffeeQuantity x, Android.Content.Res.Resources resources, bool useBN = false)
		{
			int resourceId;
			switch(x)
			{
			case CoffeeQuantity.NotVisible:
				resourceId = useBN ?  Resource.Drawable.State_Coffee_Empty_BN : Resource.Drawable.State_Coffee_Empty;
				break;
			case CoffeeQuantity.Ristretto:
				resourceId = useBN ?  Resource.Drawable.State_Coffee_Q1_BN : Resource.Drawable.State_Coffee_Q1;
				break;
			default:
			case CoffeeQuantity.Espresso:
				resourceId = useBN ? Resource.Drawable.State_Coffee_Q2_BN : Resource.Drawable.State_Coffee_Q2;
				break;
			case CoffeeQuantity.AmericanCoffee:
				resourceId = useBN ? Resource.Drawable.State_Coffee_Q3_BN : Resource.Drawable.State_Coffee_Q3;
				break;
			case CoffeeQuantity.Lungo:
				resourceId = useBN ? Resource.Drawable.State_Coffee_Q4_BN : Resource.Drawable.State_Coffee_Q4;
				break;
			}
			
			return BitmapFactory.DecodeResource(resources, resourceId);
		}
		
		/// <summary>
		/// Same mapping pattern as GetCoffeeBrewedQuantityImage but with the Coffee_CoffeeQuantity
		/// drawables; unlisted values fall back to the level 2 image.
		/// </summary>
		public static Bitmap GetCoffeeQuantityImage(CoffeeQuantity x, Android.Content.Res.Resources resources, bool useBN = false)
		{
			int resourceId;
			switch(x)
			{
			case CoffeeQuantity.NotVisible:
				resourceId = useBN ?  Resource.Drawable.Coffee_CoffeeQuantity_Empty_BN : Resource.Drawable.Coffee_CoffeeQuantity_Empty;
				break;
			case CoffeeQuantity.Ristretto:
				resourceId = useBN ?  Resource.Drawable.Coffee_CoffeeQuantity_1_BN : Resource.Drawable.Coffee_CoffeeQuantity_1;
				break;
			default:
			case CoffeeQuantity.Espresso:
				resourceId = useBN ? Resource.Drawable.Coffee_CoffeeQuantity_2_BN : Resource.Drawable.Coffee_CoffeeQuantity_2;
				break;
			case CoffeeQuantity.AmericanCoffee:
				resourceId = useBN ? Resource.Drawable.Coffee_CoffeeQuantity_3_BN : Resource.Drawable.Coffee_CoffeeQuantity_3;
				break;
			case CoffeeQuantity.Lungo:
				resourceId = useBN ? Resource.Drawable.Coffee_CoffeeQuantity_4_BN : Resource.Drawable.Coffee_CoffeeQuantity_4;
				break;
			}
			
			return BitmapFactory.DecodeResource(resources, resourceId);
		}
		
		/// <summary>
		/// Unlisted MilkQuantity values fall through to the Q2 drawable, as in the coffee methods.
		/// </summary>
		public static Bitmap GetMilkQuantityImage(MilkQuantity x, Android.Content.Res.Resources resources, bool useBN = false)
		{
			int resourceId;
			switch(x)
			{
			case MilkQuantity.NotVisible:
				resourceId = useBN ?  Resource.Drawable.Milk_MilkQuantity_Empty_BN : Resource.Drawable.Milk_MilkQuantity_Empty;
				break;
			case MilkQuantity.Q1:
				resourceId = useBN ?  Resource.Drawable.Milk_MilkQuantity_1_BN : Resource.Drawable.Milk_MilkQuantity_1;
				break;
			default:
			case MilkQuantity.Q2:
				resourceId = useBN ? Resource.Drawable.Milk_MilkQuantity_2_BN : Resource.Drawable.Milk_MilkQuantity_2;
				break;
			case MilkQuantity.Q3:
				resourceId = useBN ? Resource.Drawable.Milk_MilkQuantity_3_BN : Resource.Drawable.Milk_MilkQuantity_3;
				break;
			case MilkQuantity.Q4:
				resourceId = useBN ? Resource.Drawable.Milk_MilkQuantity_4_BN : Resource.Drawable.Milk_MilkQuantity_4;
				break;
			}
			
			return BitmapFactory.DecodeResource(resources, resourceId);
		}
				
		/// <summary>
		/// Unlisted CoffeeTemperature values share the High branch and show drawable 3.
		/// </summary>
		public static Bitmap GetCoffeeTemperatureImage(CoffeeTemperature x, Android.Content.Res.Resources resources, bool useBN = false)
		{
			int resourceId;
			switch(x)
			{
			case CoffeeTemperature.Low:
				resourceId = useBN ?  Resource.Drawable.Temperature_NavigationBar_1_BN : Resource.Drawable.Temperature_NavigationBar_1;
				break;
			case CoffeeTemperature.Optimised:
				resourceId = useBN ?  Resource.Drawable.Temperature_NavigationBar_2_BN : Resource.Drawable.Temperature_NavigationBar_2;
				break;
			default:
			case CoffeeTemperature.High:
				resourceId = useBN ? Resource.Drawable.Temperature_NavigationBar_3_BN : Resource.Drawable.Temperature_NavigationBar_3;
				break;
			case CoffeeTemperature.SuperHigh:
				resourceId = useBN ? Resource.Drawable.Temperature_NavigationBar_4_BN : Resource.Drawable.Temperature_NavigationBar_4;
				break;
			case CoffeeTemperature.Cold:
				resourceId = useBN ? Resource.Drawable.Temperature_NavigationBar_5_BN : Resource.Drawable.Temperature_NavigationBar_5;
				break;
			}
			
			return BitmapFactory.DecodeResource(resources, resourceId);
		}

		/// <summary>
		/// Only three water levels are mapped; any other value, including one meaning not visible,
		/// gets the Q2 image.
		/// </summary>
		public static Bitmap GetWaterQuantityImage(WaterQuantity x, Android.Content.Res.Resources resources, bool useBN = false)
		{
			int resourceId;
			switch(x)
			{
			case WaterQuantity.Q1:
				resourceId = useBN ?  Resource.Drawable.Water_WaterQuantity_1_BN : Resource.Drawable.Water_WaterQuantity_1;
				break;
			default:
			case WaterQuantity.Q2:
				resourceId = useBN ? Resource.Drawable.Water_WaterQuantity_2_BN : Resource.Drawable.Water_WaterQuantity_2;
				break;
			case WaterQuantity.Q3:
				resourceId = useBN ? Resource.Drawable.Water_WaterQuantity_3_BN : Resource.Drawable.Water_WaterQuantity_3;
				break;
			}
			
			return BitmapFactory.DecodeResource(resources, resourceId);
		}

		/// <summary>
		/// Page indexes 0 to 7 are the only keys InitializeImageCache stores; any other index
		/// throws KeyNotFoundException.
		/// </summary>
		public static Bitmap GetDescalingPageImage(int pageID, Android.Content.Res.Resources resources)
		{    	
			return DescalingPageImages[pageID];
		}

		/// <summary>
		/// Valid page indexes are 0 to 9, all filled by InitializeImageCache; others throw
		/// KeyNotFoundException.
		/// </summary>
		public static Bitmap GetWalkthroughPageImage(int pageID, Android.Content.Res.Resources resources)
		{    	
			return WalkthroughPageImages[pageID];
		}

		/// <summary>
		/// Direct indexer access, so an index with no stored bitmap throws KeyNotFoundException.
		/// </summary>
		public static Bitmap GetMilkSpoutPageImage(int pageID, Android.Content.Res.Resources resources)
		{    	
			return MilkSpoutPageImages[pageID];
		}

		/// <summary>
		/// Statuses other than Failed, Completed and Succeeded give an empty string, so callers can
		/// bind the result without a null check.
		/// </summary>
		public static string LoyaltyObjectiveStatusToString (Context ctx, ObjectiveStatus status)
		{
			switch (status) {
			case ObjectiveStatus.Failed:
				return ctx.Resources.GetString(Resource.String.myrewards_missionstatus_failed);
			case ObjectiveStatus.Completed:
				return ctx.Resources.GetString(Resource.String.myrewards_missionstatus_completed);
			case ObjectiveStatus.Succeeded:
				return ctx.Resources.GetString(Resource.String.myrewards_missionstatus_succeeded);
			default:
				return "";
			}
		}

		/// <summary>
		/// Every branch returns null, so callers must treat the result as absent for every status.
		/// </summary>
		public static Bitmap LoyaltyObjectiveStatusToBitmap (Context ctx, ObjectiveStatus status)
		{
			switch (status) {
			case ObjectiveStatus.Failed:
				return null;
			case ObjectiveStatus.Completed:
				return null;
			case ObjectiveStatus.Succeeded:
				return null;
			default:
				return null;
			}
		}


		/// <summary>
		/// Walks the object's public properties by reflection and sets the typeface on each one
		/// declared exactly as TextView. Properties declared as Button or another subclass are not
		/// matched, and neither are null values.
		/// </summary>
		public static void ApplyFont(Context ctx, Object view, string font)
		{
			var myTypeface = Typeface.CreateFromAsset(ctx.Assets, font);
			if (myTypeface != null)
			{
				var properties = view.GetType().GetProperties();
				foreach (var propertyInfo in properties)
				{
					if (propertyInfo.PropertyType ==  typeof(TextView))
					{
						var propertyValue = propertyInfo.GetMethod.Invoke(view, null) as TextView;
						if (propertyValue != null)
							propertyValue.SetTypeface(myTypeface,TypefaceStyle.Normal);
					}

				}
			}
		}

		/// <summary>
		/// Loads the typeface from assets on each call, so applying one font to many views repeats
		/// the asset read each time.
		/// </summary>
		public static void ApplyFont(Context ctx, TextView view, string font)
		{
			var myTypeface = Typeface.CreateFromAsset(ctx.Assets, font);
			TextView propertyValue = view;
			if (propertyValue != null)
				propertyValue.SetTypeface(myTypeface,TypefaceStyle.Normal);
			
		}

		/// <summary>
		/// Builds the asset name from the weight, so FONT_MONT_BOLD gives "MuseoSans-700.ttf". The
		/// work is handed to the IFontManagerService resolved through ServiceManager, which
		/// receives the child resourceId and the parent view.
		/// </summary>
		public static void ApplyFont(this View view, int resourceId, int weight, TypefaceStyle style = TypefaceStyle.Normal)
		{
			var font = string.Format("MuseoSans-{0}.ttf", weight.ToString());

			var fontService = ServiceManager.GetService<IFontManagerService>();
			fontService.ApplyFont(resourceId, view, font, TypefaceStyle.Normal);
		}

		/// <summary>
		/// The id must exist under view, because a null lookup result makes GetType throw.
		/// </summary>
		public static void ApplyText(this View view, int resourceId, string resourceTextKey)
		{
			// the resource (View) I have is not a TextView, but a LinearLayout so I have to FindViewById with typecast to TextView
			var viewToUpdate = (View)view.FindViewById(resourceId);
			
			// next the viewToUpdate - that was a View - has to be converted into a TextView
			if (viewToUpdate.GetType() == typeof(TextView))
			{
				TextView textViewToUpdate;
				if ((textViewToUpdate = viewToUpdate as TextView) != null)
				{
					textViewToUpdate.Text = BravedorResources.GetString(resourceTextKey);
				}
			}
			else if (viewToUpdate.GetType() == typeof(Button))
			{
				Button buttonToUpdate;
				if ((buttonToUpdate = viewToUpdate as Button) != null)
				{
					buttonToUpdate.Text = BravedorResources.GetString(resourceTextKey);
				}
			}
				
		}

		/// <summary>
		/// SetListener replaces any listener already on the animator, so only the last
		/// CompleteAction or SetListener call on a chain takes effect.
		/// </summary>
		public static ViewPropertyAnimator CompleteAction(this ViewPropertyAnimator animator, System.Action act)
		{
			return animator.SetListener(new CompleteListener{ Complete = act });
		}

		/// <summary>
		/// The callback receives the animated fraction, which runs from 0 to 1 over the animation,
		/// rather than the animated property values.
		/// </summary>
		public static ViewPropertyAnimator UpdateAction(this ViewPropertyAnimator animator, System.Action<float> act)
		{
			return animator.SetUpdateListener(new UpdateListener{ Update = act });
		}

		/// <summary>
		/// Adapts a .NET delegate to the Java listener interface; it extends Java.Lang.Object so
		/// Android can hold it as a Java object.
		/// </summary>
		private class CompleteListener : Java.Lang.Object, Animator.IAnimatorListener
		{
			public System.Action Complete { get; set; } 

			public void OnAnimationCancel(Animator animation)
			{
			}

			/// <summary>
			/// Runs the delegate only at the end; start, repeat and cancel callbacks do nothing.
			/// </summary>
			public void OnAnimationEnd(Animator animation)
			{
				if (Complete != null) Complete();
			}

			public void OnAnimationRepeat(Animator animation)
			{
			}

			public void OnAnimationStart(Animator animation)
			{
			}
		}

		private class UpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
		{
			public System.Action<float> Update { get; set; }

			/// <summary>
			/// Skips the call when no delegate was set, so a listener created without Update is
			/// harmless.
			/// </summary>
			public void OnAnimationUpdate(ValueAnimator animation)
			{
				if (Update != null) 
				Update(animation.AnimatedFraction);
			}	
		}

		/// <summary>
		/// Copies the bundled asset into the app's files directory under the same name, so pdfFile
		/// must be a plain file name without path separators. The URI of that file is then handed
		/// to any installed PDF viewer.
		/// </summary>
		public static void ShowPdf(Android.App.Activity ctx, string pdfFile)
		{
			Stream input = AppContext.Instance.AssetService.AssetFileFromName(pdfFile);
			Stream output = Android.App.Application.Context.OpenFileOutput(pdfFile, FileCreationMode.WorldReadable);
			int read;
			MemoryStream buffer = new MemoryStream();
			// Reads one byte at a time into memory, so the whole PDF is held in the buffer before
			// it is written.
			while ((read = input.ReadByte()) != -1)
				buffer.WriteByte ((byte)read);
			
			// GetBuffer can return an array longer than the data, so the write is bounded by the
			// stream's Length.
			output.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
			input.Close();
			output.Close();

			// The viewer opens the file by path, so it needs read access to it, which the
			// WorldReadable mode above gives.
			var path = Android.Net.Uri.FromFile(Android.App.Application.Context.GetFileStreamPath(pdfFile));
			var intent = new Intent(Intent.ActionView, path);
			intent.SetDataAndType(path, "application/pdf");
			// NewTask lets the viewer start as its own task.
			intent.SetFlags(ActivityFlags.NewTask);

			ctx.StartActivity(intent);
		}

	}

}
