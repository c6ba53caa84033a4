using System;
using System.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Java.Lang;
using Java.Net;
using Java.Util.Logging;
using Org.Json;
using Org.Xml.Sax;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Recipe detail opened from the feed: a header image shrinks as the page scrolls, and the
    /// placeholder over it starts the video when one is available.
    /// </summary>
    public class RecipeDetailFromFeedView : BaseView<RecipeDetailFromFeedViewModel>
	{
		private int imageInitialHeight;
		private int buttonVisibleDelta;
		private ImageView image;
		private ImageView imagePlaceholder;
		private View button;
		private View text;
		private View clickableImage;
		private ScrollView scroll;
		private bool buttonVisible;
		private BindingCollection bindings;
		private ImageView ctlProgressWait;
		private Android.Views.Animations.Animation waitAnimation;

		public RecipeDetailFromFeedView ()
			: base (Resource.Layout.DetailFromFeed)
		{
		}

		protected override void ApplyBindings()
		{
			base.ApplyBindings();

			var metrics = this.Activity.Resources.DisplayMetrics;

			var menu = ((Android.App.Activity)GetView().Context).FindViewById(Resource.Id.Menu);

			bindings = new BindingCollection(GetView());

			// Stays 0 when the activity has no menu view or the menu is hidden, so the text height
			// is only reduced by a visible menu.
			int menuHeight = 0;

			if (menu != null && menu.Visibility == ViewStates.Visible) {
				menuHeight = menu.Height;
			}

			ApplyFont(Resource.Id.text, 300, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.textFrom, 700, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.textTah, 700, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.textNameCoffee, 700, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.textDescription, 300, TypefaceStyle.Normal);
			ApplyFont(Resource.Id.textIngredients, 300, TypefaceStyle.Normal);

			image = GetView().FindViewById<ImageView>(Resource.Id.imgRecipe);
			imagePlaceholder = GetView().FindViewById<ImageView>(Resource.Id.placeholder_img);
			ctlProgressWait = GetView().FindViewById<ImageView>(Resource.Id.ctlProgressWait);
			waitAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.my_fadein_out);

			var textNameCoffee = GetView().FindViewById<TextView>(Resource.Id.textNameCoffee);
			clickableImage =  GetView().FindViewById<View>(Resource.Id.placeholder);
			var textIngredients = GetView ().FindViewById<TextView> (Resource.Id.textIngredients);
			var text = GetView ().FindViewById<TextView> (Resource.Id.text);
			var textFrom = GetView ().FindViewById<TextView> (Resource.Id.textFrom);

			scroll = GetView().FindViewById<ScrollView>(Resource.Id.scroll);
			this.text = GetView().FindViewById(Resource.Id.text);

			// Read once here; every scroll recomputes the image height from this value, not from
			// the current height.
			imageInitialHeight = image.LayoutParameters.Height;

			bindings.BindClick (clickableImage, ViewModel.GoToVideo);

			Bindings.BindVisibilityOn (ctlProgressWait, this.ViewModel, nameof (ViewModel.WaitingStatus), (v) => {
				var visible = (bool)v;
				if (visible)
					this.ctlProgressWait.StartAnimation (this.waitAnimation);
				else
					this.ctlProgressWait.ClearAnimation ();
				return visible;
			});

			// Clickable follows VideoAvailable so a tap never starts a video that does not exist;
			// Invisible keeps the placeholder's space in the layout.
			BindManager.Bind<bool>(clickableImage, ViewModel, () => ViewModel.VideoAvailable, BindingAdapterBase.OneWay<bool>(Activity, v => {
				clickableImage.Clickable = v; 
				if (v) imagePlaceholder.Visibility = ViewStates.Visible;
				else imagePlaceholder.Visibility = ViewStates.Invisible;
			}));

			Bindings.BindVisibilityOn (imagePlaceholder, ViewModel, () => ViewModel.VideoAvailable);

			// Bind image
			BindManager.Bind<byte[]> (image, this.ViewModel, () => this.ViewModel.ImageData, BindingAdapterBase.OneWay<byte[]> (this.Activity, v => {
				// A null image leaves the current picture in place.
				if (v == null)
					return;

				var bitmap = Utils.LoadBitmap(v);
				image.SetImageBitmap(bitmap);
				image.PostInvalidate();
			}));
				
			textNameCoffee.Text = ViewModel.TitleRecipe;

			var ingredients = WebUtility.UrlDecode(ViewModel.IngredientsRecipe);
			var desctiption = WebUtility.UrlDecode(ViewModel.DesctiptionRecipe);

			// Puts a line break before each list item so items start on their own line, and drops
			// raw newlines, which would add unwanted gaps.
			desctiption = desctiption.Replace("<li>", "<br><li>");
			desctiption = desctiption.Replace("\n", "");
			textIngredients.SetText(Html.FromHtml(ingredients, null, new HtmlTagHandler()), TextView.BufferType.Spannable);
			text.SetText(Html.FromHtml(desctiption, null, new HtmlTagHandler()), TextView.BufferType.Spannable);

			ViewGroup.MarginLayoutParams layoutText = this.text.LayoutParameters as ViewGroup.MarginLayoutParams;
			// Worked example: height 800, menu 100, top margin 20, bottom margin 10 gives 800 -
			// 100 - 20 + 10 = 690.
			layoutText.Height = layoutText.Height - menuHeight - layoutText.TopMargin + layoutText.BottomMargin;
			this.text.LayoutParameters = layoutText;

			GetView().FindViewById<ExtendedScrollView>(Resource.Id.scroll).ScrollChanged += delegate {
				performScroll();
			};

			buttonVisible = true;
		}

		private void performScroll()
		{
			updateImageHeight(scroll.ScrollY);
		}

		private void updateImageHeight(int scrollTop)
		{
			// The image loses one pixel of height per pixel scrolled: initial 300 at ScrollY 120
			// gives 180, and from ScrollY 300 on it stays at 0.
			var height = imageInitialHeight - scrollTop;
			if (height < 0)
				height = 0;

			// At zero height the image is Gone so it takes no layout space.
			image.Visibility = height > 0 ? ViewStates.Visible : ViewStates.Gone;

			var p = image.LayoutParameters;
			p.Height = height;
			image.LayoutParameters = p;
			// The placeholder reuses the image's params object so both always share the same
			// height.
			imagePlaceholder.LayoutParameters = p;
		}
	


	/// <summary>
	/// Html.FromHtml does not handle ul and li itself; this handler prefixes a bullet on each
	/// opening li and adds a newline after each closing ul.
	/// </summary>
	public class HtmlTagHandler : Java.Lang.Object, Android.Text.Html.ITagHandler
	{
		public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
		{
			if (tag.CompareTo("ul") == 0 && !opening)
				output.Append("\n");
			if (tag.CompareTo("li") == 0 && opening)
				output.Append("• "); //•  this symbol is important
		}
	}
}

}
