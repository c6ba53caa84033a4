/*
 * Shows the recipe feed as a banner image with a title above a scrolling list of recipe rows, plus
 * a wait indicator. SetupView finds the views, gives the list a LinearLayoutManager and records
 * the banner image's height; ApplyBindings relies on those fields to bind the view model and build
 * the adapter. The adapter puts an empty header row of that height at position 0, so the first
 * recipe starts below the banner and list position p maps to ViewModel.Recipes[p - 1]. When the
 * header scrolls away the banner slides up by its own height, and it slides back when the header
 * returns.
 */
using GALVEFEN.Bravedor.Common;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.MobileFramework.Services;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;
using Android.Views.Animations;

namespace com.bravedor.tallato
{
    public class RecipeFeedView : BaseView<RecipeFeedViewModel>
    {
        /// <summary>
        /// Banner container layout, moved out of view after scrolling down
        /// </summary>
        private RelativeLayout ctlBannerContainer;
        /// <summary>
        /// The relative layout that will contain the recipe list items
        /// </summary>
        private RelativeLayout ctlRecipeListContainer;
        private ImageView ctlProgressWait;
        /// <summary>
        /// the banner bitmap
        /// </summary>
        private ImageView ctlBannerImage;
        private TextView ctlBannerTitle;
        /// <summary>
        /// Recipe list reycling view
        /// </summary>
        private ExtendedRecyclerView ctlRecyclerView;
        /// <summary>
        /// recipe list reyclying view layout
        /// </summary>
        private RecyclerView.LayoutManager ctlRecyclerLayoutManager;
        private Android.Views.Animations.Animation waitAnimation;
        /// <summary>
        /// Height of the banner image from its layout parameters, used both as the banner's hide
        /// offset and as the header row height. It is a pixel size only when the layout gives a
        /// fixed height; match_parent and wrap_content read back as -1 and -2.
        /// </summary>
        private int bannerInitialHeight;

        public RecipeFeedView() : base(Resource.Layout.recipefeedview) { }
        public RecipeFeedView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.recipefeedview)
        {
        }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.SetupView(inflater, container, savedInstanceState);
            ctlRecyclerView = view.FindViewById<ExtendedRecyclerView>(Resource.Id.recipelistview);
            // The list is optional: without it no scroll events arrive and the banner never moves,
            // and ApplyBindings and RemoveBindings skip it too.
            if (ctlRecyclerView != null)
            {
                // ExtendedRecyclerView casts its layout manager to LinearLayoutManager on every
                // scroll, so this type is required here.
                ctlRecyclerLayoutManager = new LinearLayoutManager(Activity);
                ctlRecyclerView.SetLayoutManager(ctlRecyclerLayoutManager);
                ctlRecyclerView.OnShowTop += (sender, e) => ShowBanner();
                ctlRecyclerView.OnHideTop += (sender, e) => HideBanner();
            }


            ctlBannerImage = view.FindViewById<ImageView>(Resource.Id.bannerimage);
            ctlBannerContainer = view.FindViewById<RelativeLayout>(Resource.Id.bannercontainer);
            // The banner image is not null-checked, so the layout must contain it; its height has
            // to be read here, before ApplyBindings passes it to the adapter.
            bannerInitialHeight = ctlBannerImage.LayoutParameters.Height;

            ctlBannerTitle = view.FindViewById<TextView>(Resource.Id.bannertitle);
            ApplyFont(ctlBannerTitle, Resource.Id.bannertitle);

            ctlProgressWait = view.FindViewById<ImageView>(Resource.Id.progressbarwait);
            waitAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.wait);
            return view;
        }

        private void ShowBanner()
        {
            ctlBannerContainer.Animate().TranslationY(0).SetDuration(250).Start();
        }

        private void HideBanner()
        {
            // Moves the banner up by its recorded height; for example, 300 px gives TranslationY
            // -300, which matches the header row of the same height leaving the top.
            ctlBannerContainer.Animate().TranslationY(-bannerInitialHeight).SetDuration(250).Start();
        }


        protected override void ApplyBindings()
        {
            // A missing image gives a null bitmap; otherwise the bytes are scaled down for display
            // before the image view gets them.
            Bindings.BindImage(ctlBannerImage, ViewModel, "BannerImage", data => {
                if (data == null) return null;
                return Utils.LoadScaledDownBitmapForDisplay ("BannerImageRecipe", (byte[])data, true);
            });

            Bindings.BindText(ctlBannerTitle, ViewModel, () => ViewModel.BannerText);

            // The converter starts or stops the wait animation as a side effect, then returns the
            // flag to use as the visibility.
            Bindings.BindVisibilityOn(ctlProgressWait, ViewModel, "ShowWait", v =>
            {
                if ((bool)v) ctlProgressWait.StartAnimation(waitAnimation);
                else ctlProgressWait.ClearAnimation();
                return (bool)v;
            });

            var adapter = new RecipesRecyclerViewAdapter(Activity, ViewModel, FragmentManager, bannerInitialHeight);
            adapter.ItemClick += (sender, e) =>
            {
                // Position 0 is the header row and is ignored, as is any negative position; a tap
                // on position 3 brews Recipes[2].
                if (e > 0) // "-1" because of the header
                {
                    var feedrecipe = ViewModel.Recipes[e - 1];
                    ViewModel.CommandBrewRecipe.Execute(feedrecipe);
                }
            };
            if (ctlRecyclerView != null)
                ctlRecyclerView.SetAdapter(adapter);
        }

        protected override void RemoveBindings()
        {
            // Detaching the adapter lets the list drop its rows; ApplyBindings builds a fresh
            // adapter.
            if (ctlRecyclerView != null)
                ctlRecyclerView.SetAdapter(null);
        }

        /// <summary>
        /// One holder type serves both the header row and the recipe rows; only recipe rows get
        /// BindView.
        /// </summary>
        class RecipeViewHolder : RecyclerView.ViewHolder
        {
            private RecipeFeedViewModel viewModel;
            private Activity activity;
            private View view;
            private FragmentManager fragmentManager;

            public RecipeViewHolder(Activity activity, View view, RecipeFeedViewModel viewModel, FragmentManager fragmentManager, Action<int> listener)
                    : base(view)
            {
                this.activity = activity;
                this.view = view;
                this.viewModel = viewModel;
                this.fragmentManager = fragmentManager;
                // The position is read when the click happens, so a recycled holder reports the
                // row it currently shows, not the one it was created for.
                this.view.Click += (sender, e) => listener(base.Position);
            }

            public async void BindView(FeedRecipe feedRecipe)
			{
				var recipeImage = view.FindViewById<ImageView>(Resource.Id.recipeImage);
				var textView = view.FindViewById<TextView>(Resource.Id.recipeText);
				// Holders are reused for different recipes, so the image binding is cleared before
				// the new recipe's ImageData is bound to the same view.
				BindManager.UnBind(recipeImage, () => feedRecipe.ImageData);
				BindManager.Bind (recipeImage, feedRecipe, () => feedRecipe.ImageData, GALVEFEN.MobileFramework.Android.BindingAdapterBase.OneWay <byte[]>(activity, v => {
					// A missing image clears the bitmap the view already has.
					if (v == null) { recipeImage.SetImageBitmap (null); return; }
					var bitmap = Utils.LoadScaledDownBitmapForDisplay (feedRecipe.Title, (byte[])v, true);
					recipeImage.SetImageBitmap (bitmap);
				}));
                ServiceManager.GetService<IFontManagerService>().ApplyFont(Resource.Id.recipeText, view, "MuseoSans-300.ttf");

                var recipeText = new SpannableString(feedRecipe.Title);
                recipeText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, recipeText.Length(), SpanTypes.InclusiveInclusive);
                textView.SetText(feedRecipe.Title, TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// Its rows are the header plus one per recipe. It listens to the view model and redraws
        /// the whole list when Recipes changes, posting NotifyDataSetChanged through the activity
        /// so that it runs on the UI thread.
        /// </summary>
        class RecipesRecyclerViewAdapter : RecyclerView.Adapter
        {
            public event EventHandler<int> ItemClick;

            private Activity activity;
            private RecipeFeedViewModel viewModel;
            private FragmentManager fragmentManager;
            private int headerHeight;

            public RecipesRecyclerViewAdapter(Activity activity, RecipeFeedViewModel viewModel, FragmentManager fragmentManager, int headerHeight)
            {
                this.activity = activity;
                this.viewModel = viewModel;
                this.fragmentManager = fragmentManager;
                this.headerHeight = headerHeight;
                this.viewModel.PropertyChanged += (sender, e) => {
                    if(e.PropertyName == "Recipes")
                    {
                        activity.RunOnUiThread(() => NotifyDataSetChanged());
                    }
                };
            }

            /// <summary>
            /// Only position 0 is a header; every other position is a recipe card.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                if (position == 0)
                {
                    return (int)ViewType.Header;
                }
                return (int)ViewType.Card;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                try
                {
                    if (viewType == (int)ViewType.Header)
                    {
                        View layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_header, parent, false);
                        // Forcing the header row to the banner height keeps the first recipe just
                        // below the banner when the list is at the top.
                        layoutView.LayoutParameters.Height = headerHeight;
                        // Header rows get the same click listener, so a tap on them raises
                        // ItemClick with position 0, which the view filters out.
                        var viewholder = new RecipeViewHolder(activity, layoutView, viewModel, fragmentManager, OnClick);
                        return viewholder;
                    }
                    else
                    {
                        View layoutView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_recipefeed, parent, false);
                        var viewholder = new RecipeViewHolder(activity, layoutView, viewModel, fragmentManager, OnClick);
                        return viewholder;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                // Skips the header; position p binds Recipes[p - 1], and the holder must be a
                // RecipeViewHolder.
                if (position > 0)
                {
                    (holder as RecipeViewHolder).BindView(viewModel.Recipes[position - 1]);
                }
            }

            enum ViewType
            {
                Header = 0,
                Card = 1
            }

            public override int ItemCount
            {
                get
                {
                    // With 5 recipes the list has 6 rows; with none it still shows the header.
                    return viewModel.Recipes.Count + 1; //"+1" for the header
                }
            }

            /// <summary>
            /// Passes the adapter position through unchanged, header included; with no subscriber
            /// the click is dropped.
            /// </summary>
            void OnClick(int position)
            {
                if (ItemClick != null)
                    ItemClick(this, position);
            }
        }
    }
}
