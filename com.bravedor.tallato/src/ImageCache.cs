/*
 * Loads images from URLs into ImageViews and keeps the decoded bitmaps in memory.
 * GetBitmapFromCache chooses the key and the download path: a requested width and height of both 0
 * means a full-size download stored under the plain URL; any other size uses the downscaling
 * download, stored under a key built from the URL and the size. On a hit the stored bitmap is set
 * on the view at once; on a miss it is downloaded, stored and then set. Dispose empties the store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;

using Android.Graphics;
using Android.Widget;

namespace com.bravedor.tallato
{
	public class ImageCache:IDisposable
    {
		/// <summary>
		/// A shared instance; the public constructor still allows separate caches with their own
		/// stores.
		/// </summary>
		public static readonly ImageCache Instance = new ImageCache();

		private IDictionary<string, Bitmap> images;
		private IDictionary<string, Task<Bitmap>> tasks;

		public ImageCache()
        {
			images = new Dictionary<string, Bitmap>();
            tasks = new Dictionary<string, Task<Bitmap>>();
        }

		public async Task GetBitmapFromCache(string url, ImageView image, int desiredWidth, int desiredHeight) 
        {
            // Only both sizes being 0 selects the full-size path; a single 0 goes to the sized
            // path.
            if (desiredWidth == 0 && desiredHeight == 0)
            {
                var imageKey = url;
                if (images.ContainsKey(imageKey))
                {
                    Bitmap bm = images[imageKey];
                    image.SetImageBitmap(bm);
                }
                else
                {
                    Bitmap bm = await DownloadDataTaskAsync(url);
                    // The indexer overwrites, so if two loads of one key finish, the later bitmap
                    // is kept.
                    images[imageKey] = bm;
                    image.SetImageBitmap(bm);
                }
            }
            else
            {
				var key = imageKey(url, desiredWidth, desiredHeight);
				if (images.ContainsKey(key))
				{
					Bitmap bm = images[key];
					image.SetImageBitmap(bm);
				}
				else
				{
					Bitmap bm = await DownloadDataTaskAsync(url, desiredWidth, desiredHeight);
					images[key] = bm;
					image.SetImageBitmap(bm);
				}
            }
        }

		public void Dispose()
		{
			// Only the dictionary is emptied; the bitmaps are not recycled here.
			images.Clear();
		}

		private string imageKey(string pathname, int desiredWidth, int desiredHeight)
		{
			// For "a.png" at 100 by 50 the key is "a.png#100#50", so each requested size of one
			// URL is stored separately.
			return pathname + "#" + desiredWidth + "#" + desiredHeight;
		}
            
		public static async Task<Bitmap> DownloadDataTaskAsync(string address)
		{
            var webClient = new WebClient();
            byte[] bitmapData = await webClient.DownloadDataTaskAsync(address);
            // Copy turns the decoded image into a mutable ARGB_8888 bitmap.
            return BitmapFactory.DecodeByteArray(bitmapData, 0, bitmapData.Length).Copy(Bitmap.Config.Argb8888, true);
        }

		public static async Task<Bitmap> DownloadDataTaskAsync(string address, int desiredWidth, int desiredHeight)
		{
			var webClient = new WebClient();
            byte[] bitmapData = await webClient.DownloadDataTaskAsync(address);
            Bitmap srcBitmap = BitmapFactory.DecodeByteArray(bitmapData, 0, bitmapData.Length);
            // Get original dimensions
            int originalWidth = srcBitmap.Width;
             
			int originalHeight = srcBitmap.Height;
			// Only an image at least as large as requested in both dimensions is downsampled; a
			// smaller one is returned as first decoded.
			if (originalWidth >= desiredWidth && originalHeight >= desiredHeight)
			{
                BitmapFactory.Options options = new BitmapFactory.Options()
                {
                    InSampleSize = CalculateSample(srcBitmap, desiredWidth, desiredHeight)
                };

                // The same bytes are decoded a second time, this time with the sample size.
                return await BitmapFactory.DecodeByteArrayAsync(bitmapData, 0, bitmapData.Length, options);
			}

            return srcBitmap;
		}

		/// <summary>
		/// Calculate the inSampleSize that is used for decoding an image.
		/// </summary>
		/// <param name="bitmap">Bitmap</param>
		/// <param name="desiredWidth">Desired width</param>
		/// <param name="desiredHeight">Desired height</param>
		private static int CalculateSample(Bitmap bitmap, int desiredWidth, int desiredHeight)
		{
			int originalWidth = bitmap.Width;
			int originalHeight = bitmap.Height;
			float wSample = (float)originalWidth / (float)desiredWidth;
			float hSample = (float)originalHeight / (float)desiredHeight;
			// For a 1000x600 image and a 200x200 request, wSample is 5 and hSample 3, so the
			// smaller ratio 3 is used, keeping both sides at or above the request; results under 1
			// are raised to 1.
			float samples = (float)Math.Round(Math.Min(wSample, hSample));
			if (samples < 1f)
				samples = 1f;

			return (int)samples;
		}
    }
}
