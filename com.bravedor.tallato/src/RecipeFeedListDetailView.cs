namespace com.bravedor.tallato
{
    using System;
    using System.Linq;
    using System.ComponentModel;

    using Android.OS;
    using Android.App;
    using Android.Views;
    using Android.Views.Animations;
    using Android.Widget;
    using Android.Content;
    using Android.Graphics;

    using GALVEFEN.MobileFramework.MVVM;
    using GALVEFEN.Bravedor.CoffeeMachine.Core;
    using GALVEFEN.MobileFramework.Android;
    using AppContext = GALVEFEN.Bravedor.CoffeeMachine.Core.AppContext;

    using Input = Android.Views.Input;
    using Tools = Android.Util;
    using Java.Lang;
    using static GALVEFEN.Bravedor.CoffeeMachine.Core.RecipeFeedListDetailViewModel;
    using static GALVEFEN.MobileFramework.Android.BindingAdapterBase;

    using Android.Support.V4.View;
    using Android.Support.V7.Widget;
    using Android.Text;
    using Android.Text.Style;

    /// <summary>
    /// Recipe feed list detail view.
    /// </summary>
    public class RecipeFeedListDetailView : BaseView<RecipeFeedListDetailViewModel>
    {
        /// <summary>
        /// The recipes banner container layout of the page.
        /// </summary>
        private RelativeLayout ctlBannerContainer;

        /// <summary>
        /// The recipes list container layout of the page.
        /// </summary>
        private RelativeLayout ctlRecipeListContainer;

        /// <summary>
        /// The waiting image.
        /// </summary>
        private ImageView ctlProgressWait;

        /// <summary>
        /// The image row.
        /// </summary>
        private ImageView ctlBannerImage;

        /// <summary>
        /// The title row in the image.
        /// </summary>
        private TextView ctlBannerTitle;

        /// <summary>
        /// The recyclerview.
        /// </summary>
        private ExtendedRecyclerView ctlRecyclerView;

        /// <summary>
        /// The recyler layout manager.
        /// </summary>
        private RecyclerView.LayoutManager ctlRecyclerLayoutManager;

        /// <summary>
        /// Animation for the wait image.
        /// </summary>
        private Animation waitAnimation;

        /// <summary>
        /// The banner initial height. Used to restore banner initial height when coming back from detail item.
        /// </summary>
        private int bannerInitialHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        public RecipeFeedListDetailView() : base(Resource.Layout.Collections)
        {
        }

        /// <summary>
        /// Constructor required by the runtime of Android
        /// </summary>
        /// <param name="javaReference">Reference to the Java object that is created on native/interop layer.</param>
        /// <param name="transfer">Reference handling in interop layer</param>
        public RecipeFeedListDetailView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(Resource.Layout.Collections)
        {
        }

        /// <summary>
        /// Setups the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base inflates the layout; every lookup below relies on the returned view.
            View view = base.SetupView(inflater, container, savedInstanceState);

            // find views by id
            ctlProgressWait = view.FindViewById<ImageView>(Resource.Id.ctlProgressWait);

            // Loaded once and reused each time the wait image is shown, so toggling the wait state
            // never reloads the resource.
            waitAnimation = AnimationUtils.LoadAnimation(this.Activity, Resource.Animation.rotate_center);

            // retrieve the recycler view and setup layout manager
            ctlRecyclerView = view.FindViewById<ExtendedRecyclerView>(Resource.Id.recipesRecyclerView);
            // A vertical linear list; the recycler shows nothing until a layout manager is set.
            ctlRecyclerLayoutManager = new LinearLayoutManager(this.Activity);
            ctlRecyclerView.SetLayoutManager(ctlRecyclerLayoutManager);

            return view;
        }

        /// <summary>
        /// Applies the bindings.
        /// </summary>
        protected override void ApplyBindings()
        {
            // wait
            Bindings.BindVisibilityOn(
                ctlProgressWait,
                ViewModel,
                "ShowWait",
                v =>
                {
                    // The binding passes the value untyped; it is expected to be a boolean, and
                    // the cast throws otherwise.
                    if ((bool)v)
                    {
                        // The rotation runs only while the wait image is visible.
                        ctlProgressWait.StartAnimation(waitAnimation);
                    }
                    else
                    {
                        // Clearing the animation when hidden keeps the view from animating off
                        // screen.
                        ctlProgressWait.ClearAnimation();
                    }

                    // The same flag decides visibility, so the animation state and visibility
                    // never disagree.
                    return (bool)v;
                });

            // create recipes adapter
            RecipesRecyclerViewAdapter recipesRecyclerViewAdapter =
                new RecipesRecyclerViewAdapter(this.Activity, this.ViewModel, this.FragmentManager);
            // The adapter is created per binding pass and dropped again in RemoveBindings.
            ctlRecyclerView.SetAdapter(recipesRecyclerViewAdapter);
        }

        /// <summary>
        /// Removes the bindings.
        /// </summary>
        protected override void RemoveBindings()
        {
            // Detaching the adapter releases the holders, which hold the activity and view model.
            ctlRecyclerView.SetAdapter(null);
        }

        /// <summary>
        /// Recipe list view scroll listener.
        /// </summary>
        private class RecipesRecyclerViewScrollListener : RecyclerView.OnScrollListener
        {
        }

        /// <summary>
        /// Recipe view holder.
        /// </summary>
        private class RecipeViewHolder : RecyclerView.ViewHolder
        {
            /// <summary>
            /// The view model.
            /// </summary>
            private RecipeFeedListDetailViewModel viewModel;

            /// <summary>
            /// The activity.
            /// </summary>
            private Activity activity;

            /// <summary>
            /// The view.
            /// </summary>
            private View view;

            /// <summary>
            /// The card item.
            /// </summary>
            private CardView cardItem;

            /// <summary>
            /// Card position.
            /// </summary>
            private int pos;

            /// <summary>
            /// The fragment manager.
            /// </summary>
            private Android.Support.V4.App.FragmentManager fragmentManager;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="activity">Activity.</param>
            /// <param name="view">View.</param>
            /// <param name="viewModel">View model.</param>
            /// <param name="fragmentManager">Fragment manager.</param>
            /// <param name="listener">Listener.</param>
            public RecipeViewHolder(
                Activity activity, View view, RecipeFeedListDetailViewModel viewModel, Android.Support.V4.App.FragmentManager fragmentManager, Action<int> listener)
                : base(view)
            {
                // Holders are recycled, so these references are shared by every item this holder
                // shows over time.
                this.activity = activity;
                this.view = view;
                this.viewModel = viewModel;
                this.fragmentManager = fragmentManager;
                // Position is read at click time, not captured, so a recycled holder reports its
                // current slot.
                this.view.Click += (sender, e) => listener(Position);
            }

            /// <summary>
            /// Binds the view.
            /// </summary>
            /// <param name="feedRecipeItem">Recipe item.</param>
            /// <param name="position">Position.</param>
            public async void BindView(FeedRecipeDetailItem feedRecipeItem, int position)
            {
                // apply custom font
                this.view.ApplyFont(Resource.Id.ctlRecipeTitleItem, 300);

                // retrieve all the views
                CardView cardItem = this.view.FindViewById<CardView>(Resource.Id.cardItem);
                // Views are looked up again on every bind, not cached in the holder.
                ImageView recipeImage = this.view.FindViewById<ImageView>(Resource.Id.recipeImage);
                TextView recipeItemTitle = this.view.FindViewById<TextView>(Resource.Id.ctlRecipeTitleItem);

                // destroy previously registered listeners
                BindManager.UnBind<byte[]>(recipeImage, () => feedRecipeItem.ImageData);

                // bind
                this.pos = position;

                // The image bytes may arrive after binding; the callback runs when ImageData
                // changes and is removed first on rebind so a recycled holder does not get an
                // earlier item's image.
                BindManager.Bind<byte[]>(recipeImage, feedRecipeItem, () => feedRecipeItem.ImageData, OneWay<byte[]>(activity, v => 
                {
                    // Until the data loads the value is null, and the image is cleared.
                    if (v == null)
                    {
                        recipeImage.SetImageBitmap(null);
                        return;
                    }

                    // The bitmap is scaled down before display so large images do not use full
                    // memory.
                    Bitmap rescaledBitmap = Utils.LoadScaledDownBitmapForDisplay(feedRecipeItem.ImageUrl, v, true);
                    recipeImage.SetImageBitmap(rescaledBitmap);
                }));

                // card event
                if (this.cardItem == null)
                {
                    this.cardItem = cardItem;
                    this.cardItem.Click += (sender, e) =>
                    {
                        // The position is read at click time from the holder, and the handler is
                        // added only once per holder.
                        this.goToRecipeMoreDetailPage(viewModel.Recipes, this.pos);
                    };
                }

                // recipe title with special wappings
                var title = new SpannableString(feedRecipeItem.TitleItem);
                // Bold covers the whole title; inclusive at both ends so text added at either edge
                // stays bold.
                title.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, title.Length(), SpanTypes.InclusiveInclusive);
                // Spannable buffer type keeps the span attached to the displayed text.
                recipeItemTitle.SetText(title, TextView.BufferType.Spannable);
            }

            /// <summary>
            /// Go to recipe more detail.
            /// </summary>
            private async void goToRecipeMoreDetailPage(FeedDetailList list, int cardNumber)
            {
                // open detail and wait until it exits
                await AppContext.Instance.NavigationManager.NavigateModalTo<RecipeFeedMoreDetailViewModel>(
                    "RecipeFeedMoreDetail", new RecipeFeedMoreDetailViewModel(list, cardNumber, list.CardItems[cardNumber].TitleItem));
            }
        }

        /// <summary>
        /// Recipes recycler view adapter.
        /// </summary>
        private class RecipesRecyclerViewAdapter : RecyclerView.Adapter
        {
            /// <summary>
            /// The activity.
            /// </summary>
            private Activity activity;

            /// <summary>
            /// The view model.
            /// </summary>
            private RecipeFeedListDetailViewModel viewModel;

            /// <summary>
            /// The fragment manager.
            /// </summary>
            private Android.Support.V4.App.FragmentManager fragmentManager;

            /// <summary>
            /// Initializes a new instance of the <see cref="RecipesRecyclerViewAdapter"/> class.
            /// </summary>
            /// <param name="viewModel">View model.</param>
            public RecipesRecyclerViewAdapter(Activity activity, RecipeFeedListDetailViewModel viewModel, Android.Support.V4.App.FragmentManager fragmentManager)
            {
                // Fields are shared with every holder created by this adapter.
                this.activity = activity;
                this.viewModel = viewModel;
                this.fragmentManager = fragmentManager;
                // The subscription is never removed, so the view model keeps this adapter alive as
                // long as it lives.
                this.viewModel.PropertyChanged += (sender, e) =>
                {
                    // Only a change to the whole Recipes property refreshes the list; edits inside
                    // the card list raise nothing here.
                    if (e.PropertyName == "Recipes")
                    {
                        // PropertyChanged may come from a background thread, and the recycler must
                        // be notified on the UI thread.
                        activity.RunOnUiThread(() =>
                        {
                            NotifyDataSetChanged();
                        });
                    }
                };
            }

            /// <summary>
            /// Fixed type.
            /// </summary>
            /// <returns>Type.</returns>
            /// <param name="position">index position.</param>
            public override int GetItemViewType(int position)
            {
                // Returns the layout id itself, so OnCreateViewHolder can inflate viewType
                // directly.
                return Resource.Layout.CollectionItemRecipe;
            }

            /// <summary>
            /// Creates view holder.
            /// </summary>
            /// <returns>The view holder.</returns>
            /// <param name="parent">Parent.</param>
            /// <param name="viewType">View type.</param>
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                try
                {
                    // False attaches later: the recycler adds the row to the parent itself.
                    View convertView = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
                    // OnClick is passed as the holder's click listener, so a row click raises
                    // ItemClick.
                    return new RecipeViewHolder(this.activity, convertView, this.viewModel, this.fragmentManager, this.OnClick);
                }
                catch (System.Exception e)
                {
                    // Rethrowing this way resets the stack trace to this line.
                    throw e;
                }
            }

            /// <summary>
            /// Binds view holder.
            /// </summary>
            /// <param name="holder">Holder.</param>
            /// <param name="position">Position.</param>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                (holder as RecipeViewHolder).BindView(this.viewModel.Recipes.CardItems[position], position);
            }

            /// <summary>
            /// Gets the item count.
            /// </summary>
            /// <value>The item count.</value>
            public override int ItemCount
            {
                // Throws if Recipes or its card list is null; the list must exist before the
                // adapter is attached.
                get { return this.viewModel.Recipes.CardItems.Count; }
            }

            /// <summary>
            /// Raises item click event.
            /// </summary>
            public event EventHandler<int> ItemClick;

            /// <summary>
            /// Raises click event.
            /// </summary>
            /// <param name="position">position.</param>
            private void OnClick(int position)
            {
                // The null check covers the case where no subscriber is attached.
                if (this.ItemClick != null)
                {
                    this.ItemClick(this, position);
                }
            }
        }
    }
}
