/*
 * Shows a side menu that lists the view model's items and passes taps to its ItemTap command.
 * SetupView finds the list and wires item clicks. ApplyBindings relies on SetupView having set the
 * list: it attaches the adapter and listens for changes. Whenever Items is reported as changed,
 * the adapter is replaced. RemoveBindings drops that listener. MenuAdapter draws each row's title,
 * icon and colors from the item's IsSelected flag, and keeps the row in step with its item through
 * a subscription stored in the row's Tag.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    public class MenuDrawerView
        : BaseView<MenuDrawerViewModel>
    {
        #region Variables

        private ListView listMenuDrawer;

        public MenuDrawerView() : base(Resource.Layout.view_menu_drawer)
        {

        }

        #endregion

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = base.SetupView(inflater, container, savedInstanceState);

			listMenuDrawer = root.FindViewById<ListView>(Resource.Id.listMenuDrawer);

			listMenuDrawer.ItemClick += (sender, e) =>
			{
				// The null check covers a tap before a view model is set, and the count check
				// skips positions beyond the current Items.
				if (ViewModel?.ItemTap != null && ViewModel.Items.Count > e.Position)
				{
					var item = ViewModel.Items[e.Position];
					// The command decides through CanExecute whether this item may run it.
					if (ViewModel.ItemTap.CanExecute(item))
						ViewModel.ItemTap.Execute(item);
				}
			};

            return root;
            
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            // Subscribed on every ApplyBindings and removed again in RemoveBindings.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // A new adapter is built here and again on each Items change, so the list always reads
            // the current collection.
            listMenuDrawer.Adapter = new MenuAdapter(Activity, ViewModel);
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			if (e.PropertyName == "Items")
			{
				listMenuDrawer.Adapter = new MenuAdapter(Activity, ViewModel);
			}
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        public class MenuAdapter : BaseAdapter<MenuDrawerViewModel>
        {
            #region Fields

            private MenuDrawerViewModel viewModel;
            private readonly Activity act;

            private ImageView logo;

            #endregion

            #region Constructor
            public MenuAdapter(Activity act,  MenuDrawerViewModel viewModel)
            {
                this.act = act;
                this.viewModel = viewModel; 
            }

            #endregion

            #region Events

            /// <summary>
            /// The row id is simply its position.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

			public override View GetView(int position, View convertView, ViewGroup parent)
            {
				MenuDrawerItem item = viewModel.Items[position];

                // A recycled row from the list is reused; a new one is inflated only when none is
                // given.
                var view = convertView ?? act.LayoutInflater.Inflate(Resource.Layout.item_menu_drawer, null);
                var backgroundSelection = view.FindViewById<View>(Resource.Id.backgroundSelection);
                var logo = view.FindViewById<ImageView>(Resource.Id.itemMenuOptionLogo);
                var title = view.FindViewById<TextView>(Resource.Id.itemMenuOptionTitle);

                title.Text = item.TitleItem;
                // A selected item gets a dark gray background, black text and its selected image;
                // an unselected one gets black background, dark gray text and the other image.
                backgroundSelection.SetBackgroundColor(item.IsSelected ? act.Resources.GetColor(Resource.Color.DarkGray) : act.Resources.GetColor(Resource.Color.Black));
                logo.SetImageResource(item.IsSelected ? Utils.DrawableIdOf(item.ImageSelectedId, act) : Utils.DrawableIdOf(item.ImageNoSelectedId, act));
                title.SetTextColor(item.IsSelected ? act.Resources.GetColor(Resource.Color.Black) : act.Resources.GetColor(Resource.Color.DarkGray));

                Utils.ApplyFont(act, title, "fonts/MuseoSans-300.ttf");

				(view.Tag as PropertyAssociation)?.Dispose();
				// The previous subscription in Tag was disposed first, so a recycled row reacts
				// only to the item it now shows; the handler captures this row's views and repeats
				// the three updates when IsSelected changes.
				view.Tag = new PropertyAssociation(item, (sender, e) =>
				{
					if (e.PropertyName == "IsSelected")
					{
						// Update selected item
						backgroundSelection.SetBackgroundColor(item.IsSelected ? act.Resources.GetColor(Resource.Color.DarkGray) : act.Resources.GetColor(Resource.Color.Black));
                        logo.SetImageResource(item.IsSelected ? Utils.DrawableIdOf(item.ImageSelectedId, act) : Utils.DrawableIdOf(item.ImageNoSelectedId, act));
						title.SetTextColor(item.IsSelected ? act.Resources.GetColor(Resource.Color.Black) : act.Resources.GetColor(Resource.Color.DarkGray));
					}
				});

                return view;
            }

            private int ConvertPixelsToDp(float pixelValue)
            {
                // Divides by screen density and truncates; 90 px at density 3 gives 30.
                var dp = (int)((pixelValue) / act.Resources.DisplayMetrics.Density);
                return dp;
            }

            #endregion

            #region BaseAdapter<MenuDrawerViewModel> implementation

			public override int Count
			{
				get { return viewModel.Items.Count; }
			}

			/// <summary>
			/// Any index returns the whole view model, not a single item.
			/// </summary>
			public override MenuDrawerViewModel this[int index]
			{
				get { return viewModel; }
			}

            #endregion

			#region Property association

			/// <summary>
			/// Derives from Java.Lang.Object so it can be stored in a view's Tag.
			/// </summary>
			class PropertyAssociation : Java.Lang.Object
			{
				public PropertyAssociation(INotifyPropertyChanged viewModel, PropertyChangedEventHandler handler)
				{
					ViewModel = viewModel;
					Handler = handler;
					ViewModel.PropertyChanged += handler;
				}

				public INotifyPropertyChanged ViewModel { get; private set; }
                public PropertyChangedEventHandler Handler { get; private set; }

				protected override void Dispose(bool disposing)
				{
					if (disposing)
					{
						// Unsubscribing on dispose stops the item from updating a row that now
						// shows another item.
						ViewModel.PropertyChanged -= Handler;
					}
				}
			}

			#endregion
        }

    }
}
