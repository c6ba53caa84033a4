/*
 * Shows one selected feed item in full: a header image, the item's title, an HTML description
 * rendered as styled text, and the title of the card it belongs to. The content comes from the
 * view model's CardListItemSelected at index PositionCardSelected, so both must be set before
 * bindings are applied. A wait indicator and the explore buttons follow WaitingStatus. As the
 * scroll view moves, the header image shrinks by the scroll offset until it reaches zero height,
 * at which point it is hidden.
 */
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using com.bravedor.tallato;
using Android.Media;
using Android.Net;
using GALVEFEN.MobileFramework;
using Android.Graphics.Drawables;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
	public class RecipeFeedMoreDetailView : BaseView<RecipeFeedMoreDetailViewModel>
	{
		int imageInitialHeight = 0;
		int buttonVisibleDelta = 0;

		ImageView image;
		View button;
		View text;
		ScrollView scroll;
		bool buttonVisible;

		private BindingCollection bindings;

		private ImageView ctlProgressWait;

		Animation waitAnimation;

		public RecipeFeedMoreDetailView() : base(Resource.Layout.RecipesFeedMoreDetail)
		{
		}

		protected override void ApplyBindings ()
		{
			base.ApplyBindings ();

			DisplayMetrics m = Activity.Resources.DisplayMetrics;
			// The footer is looked up in the host activity rather than in this view. Its height
			// counts toward the padding only while it is visible.
			View parallax = ((Activity)GetView().Context).FindViewById(Resource.Id.footer);

			bindings = new BindingCollection(GetView());

			int buttonPaddingPixel = 0;

			if (parallax != null && parallax.Visibility == ViewStates.Visible) {
				buttonPaddingPixel = parallax.Height;
			}

			ApplyFont (Resource.Id.feed_detail_content, 300, TypefaceStyle.Normal);
			ApplyFont (Resource.Id.title_detail_content, 700, TypefaceStyle.Normal);
			ApplyFont (Resource.Id.title_card, 700, TypefaceStyle.Normal);
			ApplyFont (Resource.Id.link_detail_content, 300, TypefaceStyle.Normal);

			image = GetView().FindViewById<ImageView> (Resource.Id.detail_image_header);
			ctlProgressWait = GetView().FindViewById<ImageView>(Resource.Id.progress_wait);

			waitAnimation = AnimationUtils.LoadAnimation (Activity, Resource.Animation.wait);

			TextView titleCard = GetView().FindViewById<TextView>(Resource.Id.title_card);
			TextView description = GetView().FindViewById<TextView>(Resource.Id.feed_detail_content);
			TextView sectionCardTitle = GetView().FindViewById<TextView>(Resource.Id.link_detail_content);

			scroll = GetView().FindViewById<ScrollView>(Resource.Id.detail_scrollview);
			text = GetView().FindViewById(Resource.Id.feed_detail_content);

			// Recorded once at binding time; every later header height is computed from this
			// starting value, not from the current height.
			imageInitialHeight = image.LayoutParameters.Height;

			// The explore buttons container and the progress indicator are both driven by
			// WaitingStatus, through two separate binding paths.
			bindings.BindVisibilityOn (Resource.Id.explore_buttons_container, ViewModel, () => ViewModel.WaitingStatus);

			Bindings.BindVisibilityOn (ctlProgressWait, ViewModel, "WaitingStatus", v => {
				if ((bool)v) {
					ctlProgressWait.StartAnimation(waitAnimation);
				} else {
					ctlProgressWait.ClearAnimation();
				}
				return (bool)v;
			});

			// Image bytes may arrive after binding. Null is skipped, so the header keeps its
			// current content until data is available.
			BindManager.Bind<byte[]>(image, ViewModel, () => ViewModel.ImageData, BindingAdapterBase.OneWay<byte[]>(Activity, v =>
			{ 
				if (v == null)
					return;

				Bitmap correctBitmap = Utils.LoadBitmap(v);;
				image.SetImageBitmap (correctBitmap);
				image.PostInvalidate();
			}));

			titleCard.Text = ViewModel.CardListItemSelected.CardItems[ViewModel.PositionCardSelected].TitleItem;
			// The description is converted from HTML to formatted text and set as spannable.
			description.SetText((Java.Lang.ICharSequence)Utils.HtmlToTextFormatted(ViewModel.CardListItemSelected.CardItems[ViewModel.PositionCardSelected].DescriptionItem), TextView.BufferType.Spannable);
			sectionCardTitle.Text = ViewModel.CardListItemSelected.TitleSectionCard;

			ViewGroup.MarginLayoutParams marginParams1 = (this.text.LayoutParameters as ViewGroup.MarginLayoutParams);
			// Shrinks the description's height by the footer height and its top margin, and adds
			// back its bottom margin. For example, height 800, footer 120, top 16 and bottom 24
			// gives 800 − 120 − 16 + 24 = 688.
			marginParams1.Height = marginParams1.Height - buttonPaddingPixel - marginParams1.TopMargin + marginParams1.BottomMargin;
			this.text.LayoutParameters = marginParams1;

			// Every scroll event recomputes the header height from the current scroll offset.
			GetView().FindViewById<ExtendedScrollView> (Resource.Id.detail_scrollview).ScrollChanged += delegate {
				performScroll ();
			};

			buttonVisible = true;
		}
			
		private void performScroll() {

			updateImageHeight(scroll.ScrollY); 
		}

			
		/// <summary>
		/// Header height is the initial height minus the scroll offset, clamped at zero. For
		/// example, starting at 600, an offset of 250 gives 350, and an offset of 700 gives −100,
		/// which is clamped to 0 and hides the image.
		/// </summary>
		private void updateImageHeight(int scrollTop) {
			int newImageHeight = imageInitialHeight - scrollTop;


			if (newImageHeight < 0) {
				newImageHeight = 0;
			}

			image.Visibility = newImageHeight > 0 ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

			ViewGroup.LayoutParams imageParams=image.LayoutParameters;
			imageParams.Height=newImageHeight;
			// The parameters are assigned back so the changed height takes effect in the next
			// layout pass.
			image.LayoutParameters=imageParams;
		}
	}
}
