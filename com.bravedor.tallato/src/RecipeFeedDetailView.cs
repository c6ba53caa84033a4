/*
 * Shows a feed detail page as a vertical list of cards, where each card row holds its own
 * horizontal list of items taken from the view model's Card collection. The outer adapter
 * refreshes the whole list on the UI thread whenever the view model reports a change to Card. Each
 * time a card row is bound, it builds a fresh horizontal adapter for that card's index, and that
 * adapter uses a separate layout for the card's last item. Tapping an item opens a modal page,
 * either for that single item or for the whole card list. Each item's picture is filled in from
 * image bytes that may arrive after binding.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Android;
using Android.Support.V7.Widget;
using GALVEFEN.MobileFramework;
using com.bravedor.tallato;
using Android.Graphics;
using Android.Net;
using Android.Graphics.Drawables;
using Android.Views.Animations;
using Java.Lang;
using Android.Support.V4.App;
using Android.Text.Method;
using Android.Text;
using Android.Webkit;
using Android.Text.Format;
using System.Net.NetworkInformation;
using Android.Graphics.Drawables.Shapes;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace com.bravedor.tallato
{
	public class RecipeFeedDetailView : BaseView<RecipeFeedDetailViewModel>
	{
		public ExtendedRecyclerView ctlRecyclerView;
		public RecyclerView.LayoutManager ctlRecyclerLayoutManager;
		public ImageView ctlProgressWait;
		private Animation waitAnimation;

		public RecipeFeedDetailView () : base(Resource.Layout.RecipesFeedDetail)
		{
		}

		/// <summary>
		/// Xamarin.Android uses this JNI-handle constructor to create a managed peer for an
		/// existing Java object; it inflates the same layout as the default constructor.
		/// </summary>
		public RecipeFeedDetailView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.RecipesFeedDetail)
		{
		}

		protected override View SetupView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.SetupView (inflater, container, savedInstanceState);

			ctlProgressWait = view.FindViewById<ImageView> (Resource.Id.progress_wait);
			ctlRecyclerView = view.FindViewById<ExtendedRecyclerView> (Resource.Id.card_list_recycler_view);

			// Loaded once here and reused: the ShowWait binding starts it and clears it each time
			// the indicator is shown or hidden.
			waitAnimation = AnimationUtils.LoadAnimation (Activity, Resource.Animation.wait);

			ctlRecyclerLayoutManager = new LinearLayoutManager (Activity);
			ctlRecyclerView.SetLayoutManager (ctlRecyclerLayoutManager);

			return view;
		}

		protected override void ApplyBindings ()
		{
			// The converter both drives the spinner animation and returns the visibility value, so
			// ShowWait must be a bool or the casts throw.
			Bindings.BindVisibilityOn (ctlProgressWait, ViewModel, "ShowWait", v => {
				if ((bool)v) {
					ctlProgressWait.StartAnimation(waitAnimation);
				} else {
					ctlProgressWait.ClearAnimation();
				}
				return (bool)v;
			});

			// The adapter subscribes to the view model's PropertyChanged in its constructor, so it
			// starts tracking Card changes as soon as bindings are applied.
			var recipesRecyclerViewAdapter = new RecipesFeedDetailRecyclerViewAdapter (Activity, ViewModel, FragmentManager);
			ctlRecyclerView.SetAdapter (recipesRecyclerViewAdapter);
		}

		protected override void RemoveBindings ()
		{
			// Detaching the adapter here stops the list from showing rows once bindings are
			// removed.
			ctlRecyclerView.SetAdapter (null);
		}

		private class RecipesRecyclerViewScrollListener : RecyclerView.OnScrollListener
		{
		}

		private class RecipesFeedDetailRecyclerViewAdapter : RecyclerView.Adapter
		{
			public event EventHandler<int> ItemClick;

			private Activity activity;

			private RecipeFeedDetailViewModel viewModel;

			private FragmentManager fragmentManager;

			public RecipesFeedDetailRecyclerViewAdapter(Activity activity, RecipeFeedDetailViewModel viewModel, FragmentManager fragmentManager)
			{
				this.activity = activity;
				this.viewModel = viewModel;
				this.fragmentManager = fragmentManager;
				// PropertyChanged can be raised from any thread, and NotifyDataSetChanged must run
				// on the UI thread, so it is posted through the activity. Any change to Card
				// rebinds every card row.
				viewModel.PropertyChanged += (sender, e) =>
				{
					if (e.PropertyName == nameof(this.viewModel.Card))
					{
						activity.RunOnUiThread(() =>
						{
							NotifyDataSetChanged();
						});
					}
				};
			}

			/// <summary>
			/// Every card row shares the same layout, so the layout id serves as the single view
			/// type.
			/// </summary>
			public override int GetItemViewType(int position)
			{
				return Resource.Layout.FeedDetailCard;
			}

			public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
			{
				return new FeedDetailViewHolder (LayoutInflater.From (parent.Context).Inflate(Resource.Layout.FeedDetailCard, parent, false), activity, fragmentManager, viewModel);
			}

			public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
			{
				((FeedDetailViewHolder)holder).BindView (position);
			}

			/// <summary>
			/// Read live from the view model on each call, so Card must be non-null whenever the
			/// list measures itself.
			/// </summary>
			public override int ItemCount {
				get {
					return viewModel.Card.Count;
				}
			}

			private void OnClick(int position)
			{
				if (ItemClick != null)
				{
					ItemClick(this, position);
				}
			}
		}

		private class FeedDetailViewHolder : RecyclerView.ViewHolder
		{
			View item;

			public ExtendedRecyclerView horizontalScrollList;
			public RecyclerView.LayoutManager horizontalScrollListLayoutManager;

			FragmentManager fragmentManager;

			Activity activity;

			RecipeFeedDetailViewModel viewModel;

			public FeedDetailViewHolder(View itemView, Activity act, FragmentManager FragmentManager, RecipeFeedDetailViewModel ViewModel) : base(itemView)
			{
				this.item = itemView;
				fragmentManager = FragmentManager;
				activity = act;
				viewModel = ViewModel;
			}


			/// <summary>
			/// A recycled row gets a new layout manager and a new horizontal adapter on each bind,
			/// so its inner list always reflects the card at the new position.
			/// </summary>
			public async void BindView(int position)
			{
				TextView title = item.FindViewById<TextView>(Resource.Id.titleCard);
				ApplyFont(item, Resource.Id.titleCard, 300, TypefaceStyle.Normal);

				title.Text = viewModel.Card [position].TitleSectionCard;

				horizontalScrollList = item.FindViewById<ExtendedRecyclerView> (Resource.Id.card_list_from_feed_recycler_view);

				horizontalScrollListLayoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false);
				horizontalScrollList.SetLayoutManager(horizontalScrollListLayoutManager);

				// The card index is handed to the inner adapter, which uses it to look up that
				// card's items.
				var Adapter = new RecipesFeedHorizontalRecyclerViewAdapter(activity, viewModel, fragmentManager, position);
				horizontalScrollList.SetAdapter(Adapter);
			}
		}

		private class RecipesFeedHorizontalRecyclerViewAdapter : RecyclerView.Adapter
		{
			public event EventHandler<int> ItemClick;

			int pos;

			private Activity activity;

			private RecipeFeedDetailViewModel viewModel;

			FragmentManager fragmentManager;

			public RecipesFeedHorizontalRecyclerViewAdapter(Activity activity, RecipeFeedDetailViewModel viewModel, FragmentManager fragmentManager, int positionVertical)
			{
				this.activity = activity;
				this.viewModel = viewModel;
				this.fragmentManager = fragmentManager;
				pos = positionVertical;
			}

			/// <summary>
			/// Only the card's last item gets type 1. For a card with 4 items, positions 0 to 2
			/// return 0 and position 3 returns 1.
			/// </summary>
			public override int GetItemViewType(int position)
			{
				if (position == viewModel.Card[pos].CardItems.Count - 1)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}

			public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
			{
				View view = null;

				if (viewType == 0)
				{
					view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedItemHorizontal, parent, false);
				}
				else
				{
					view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedItemHorizontalRelativeLayout, parent, false);
				}

				// The view type is passed along so the holder knows which of the two layouts it
				// was created with.
				return new FeedDetailPageDetailViewHolder (view, activity, fragmentManager, viewModel, viewType);
			}

			/// <summary>
			/// pos selects the card and position selects the item in it. The card index is also
			/// passed to the holder for its click handling.
			/// </summary>
			public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
			{
				((FeedDetailPageDetailViewHolder)holder).BindView (viewModel.Card[pos].CardItems[position], pos);
			}

			public override int ItemCount {
				get {
					return viewModel.Card [pos].CardItems.Count;
				}
			}

			private void OnClick(int position)
			{
				if (ItemClick != null)
				{
					ItemClick(this, position);
				}
			}
		}

		private class FeedDetailPageDetailViewHolder : RecyclerView.ViewHolder
		{ 
			View item;

			private int viewType;

			FragmentManager fragmentManager;

			Activity activity;

			int pos;

			RecipeFeedDetailViewModel viewModel;

			ImageView backgroundCard;

			TextView descriptionCard;

			RelativeLayout container;

			FeedRecipeDetailItem currentRecipe;

			EventHandler clickHandler;

			public FeedDetailPageDetailViewHolder(View itemView, Activity act, FragmentManager FragmentManager, RecipeFeedDetailViewModel ViewModel, int type) : base(itemView)
			{
				this.item = itemView;
				fragmentManager = FragmentManager;
				activity = act;
				viewModel = ViewModel;
				viewType = type;
			}

			public async void BindView(FeedRecipeDetailItem feedRecipe, int positionVertical)
			{
				pos = positionVertical;
				// Stored so the image callback can tell whether this holder still shows the same
				// item when the bytes arrive.
				currentRecipe = feedRecipe;

				container = item.FindViewById<RelativeLayout>(Resource.Id.container);
				backgroundCard = item.FindViewById<ImageView>(Resource.Id.background_card);
				descriptionCard = item.FindViewById<TextView>(Resource.Id.description_card);
				RelativeLayout infoFooter = (RelativeLayout)item.FindViewById<RelativeLayout>(Resource.Id.info_footer);

				Utils.ApplyFont(activity, descriptionCard, "fonts/MuseoSans-300.ttf");
				descriptionCard.Text = feedRecipe.TitleItem; 

				// The handler from an earlier bind is removed first, so a recycled view runs only
				// the handler for its current card.
				if (clickHandler != null)
					container.Click -= clickHandler;
				// The closure captures this bind's item. At click time, AdapterPosition gives the
				// item's index within the card. Items flagged IsLastItem open the list page built
				// from CardGeneral at the same card index; all other items open the single-item
				// page built from Card.
				clickHandler = delegate {
					if (!feedRecipe.IsLastItem)
						goToRecipeMoreDetailPage(viewModel.Card[pos], AdapterPosition);
					else
						goToRecipeListDetailPage(viewModel.CardGeneral[pos]);
				};
				container.Click += clickHandler;

				// Clearing the old picture keeps a recycled holder from showing the previous
				// item's image until the new bytes are decoded.
				backgroundCard.SetImageDrawable(null);

				BindManager.Bind<byte[]>(backgroundCard, feedRecipe, () => feedRecipe.ImageData, BindingAdapterBase.OneWay<byte[]>(activity, v =>
				{ 
					// Image bytes may arrive after binding; null means not loaded yet, and the
					// current image is left as it is. Bytes for a card this holder no longer
					// shows are ignored.
					if (v == null || currentRecipe != feedRecipe)
						return;

					// Decoding uses both the image URL and the raw bytes, and scales the bitmap
					// down for display.
					Bitmap correctBitmap = Utils.LoadScaledDownBitmapForDisplay(feedRecipe.ImageUrl, v, true);;

					backgroundCard.SetImageBitmap (correctBitmap);
				}));
			}

			private async void goToRecipeMoreDetailPage(FeedDetailList list, int cardNumber)
			{
				// The new view model gets the whole card list, the tapped item's index and that
				// item's title, so it can show the item in the context of its card.
				await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeFeedMoreDetailViewModel>("RecipeFeedMoreDetail", new RecipeFeedMoreDetailViewModel(list, cardNumber, list.CardItems[cardNumber].TitleItem));
			}

			private async void goToRecipeListDetailPage(FeedDetailList list)
			{
				await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeFeedListDetailViewModel>("RecipeFeedListDetail", new RecipeFeedListDetailViewModel(list, list.TitleSectionCard));
			}

			private int dp2px(int dip, Context context)
			{
				float scale = context.Resources.DisplayMetrics.Density;
				// Converts dp to pixels and rounds to the nearest pixel by adding 0.5 before
				// truncating. For example, 3 dp at density 1.5 gives 4.5 + 0.5 = 5.
				return (int)(dip * scale + 0.5f);
			}
		}
	}
}
