/*
 * Shows a location dashboard as one ListView whose rows are collapsible sections chosen by each
 * DashboardSectionEntry's SectionType, plus a loader overlay and add and update buttons bound to
 * the view model. SetupView finds the loader and the section list. ApplyBindings dereferences
 * sectionList, so it relies on SetupView having run first, and then attaches the section adapter
 * and the bindings. The section adapter inflates a fresh view for a section on every GetView call
 * and keeps the collapse state on the entry itself. It also subscribes to the view model's
 * PropertyChanged to rebuild the nested stock and machine lists, and RemoveBindings disposes it,
 * which drops those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using GALVEFEN.MobileFramework.Android;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Graphics;

namespace com.bravedor.tallato.Views
{
  [RegisterViewAttribute(Name = "DRSLocationDashboardViewModel")]
  class DRSLocationDashboardView : BaseView<DRSLocationDashboardViewModel>
  {
    /// <summary>
    /// Loader overlay whose visibility the ShowLoader callback sets directly.
    /// </summary>
    RelativeLayout loaderContainer;
    /// <summary>
    /// Animated loader icon, assigned in SetupView only when Activity is non-null; the ShowLoader
    /// callback restarts and clears its animation.
    /// </summary>
    ImageView loaderImage;
    /// <summary>
    /// List hosting the dashboard sections; its adapter is created in ApplyBindings and disposed in
    /// RemoveBindings.
    /// </summary>
    ListView sectionList;

	public DRSLocationDashboardView()
		: base(Resource.Layout.DRSLocationDashboardView)
    {
    }

	/// <summary>
	/// JNI constructor; it ignores the handle and ownership arguments and builds the view from the
	/// same layout as the default constructor.
	/// </summary>
	public DRSLocationDashboardView(IntPtr javaReference, JniHandleOwnership transfer)
        : base(Resource.Layout.DRSLocationDashboardView)
    {
    }

    protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View result = base.SetupView(inflater, container, savedInstanceState);

	  if (Activity != null)
	  { 
	    // Starts the loader animation as soon as the view exists, before any ShowLoader change
	    // arrives.
	    Animation animate = AnimationUtils.LoadAnimation(Activity, Resource.Anim.loader_animation);
        loaderImage = result.FindViewById<ImageView>(Resource.Id.DRSLocationDashboard_Loader_Icon);
        loaderImage.StartAnimation(animate);
      }

      loaderContainer = result.FindViewById<RelativeLayout>(Resource.Id.DRSLocationDashboard_Loader);

	  sectionList = result.FindViewById<ListView>(Resource.Id.DRSLocationDashboard_SectionList);

      return result;      
    }

    protected override void ApplyBindings()
    {
      base.ApplyBindings();

	  ApplyFont(Resource.Id.DRSLocationDashboard_ButtonAdd, 700, TypefaceStyle.Normal);
	  ApplyFont(Resource.Id.DRSLocationDashboard_ButtonUpdate, 700, TypefaceStyle.Normal);
      
	  ApplyText(Resource.Id.DRSLocationDashboard_ButtonAdd, "DRSLocationDashboard_ButtonAdd");
      ApplyText(Resource.Id.DRSLocationDashboard_ButtonUpdate, "DRSLocationDashboard_ButtonUpdate");
	  
	  // One adapter instance serves all sections and reads ViewModel.DashboardSections directly,
	  // so the list shows as many rows as that collection has entries.
	  sectionList.Adapter = new ListViewModelAdapter(Activity, ViewModel);
	  
      //Loader Binding------------------------------------------------------------------
      Bindings.BindVisibilityOff(Resource.Id.DRSLocationDashboard_WrapperMachine, ViewModel, () => ViewModel.ShowLoader);
      // Both this binding and the wrapper binding above follow ShowLoader, the wrapper through
      // BindVisibilityOff and the loader through BindVisibilityOn; this callback also drives the
      // animation and sets the container visibility itself.
      Bindings.BindVisibilityOn(Resource.Id.DRSLocationDashboard_Loader, ViewModel, "ShowLoader", (v) =>
      {
        bool show = (bool)v;
        if (show == false)
        {
          // When loading ends, the list scrolls back to its first section and the icon animation
          // stops; when loading starts again, a new animation instance is loaded and started.
          this.sectionList.SetSelection(0);
          this.loaderImage.ClearAnimation();
        }
        else
        {
          Animation animate = AnimationUtils.LoadAnimation(Activity, Resource.Anim.loader_animation);
          loaderImage.StartAnimation(animate);
        }
        // Example: ShowLoader true gives Visible and false gives Gone, so a hidden loader takes no
        // layout space.
        this.loaderContainer.Visibility = show ? ViewStates.Visible : ViewStates.Gone;      
        return show;
      });
      
	  // Add runs CommandAddDRS and its visibility follows IsDRSRegistered through
	  // BindVisibilityOff; Update runs CommandUpdateStockNow and follows ShowUpdateStockNowButton
	  // through BindVisibilityOn.
	  Bindings.BindClick(Resource.Id.DRSLocationDashboard_ButtonAdd, ViewModel.CommandAddDRS);
      Bindings.BindVisibilityOff(Resource.Id.DRSLocationDashboard_ButtonAdd, ViewModel, () => ViewModel.IsDRSRegistered);
	  
	  Bindings.BindClick(Resource.Id.DRSLocationDashboard_ButtonUpdate, ViewModel.CommandUpdateStockNow);
      Bindings.BindVisibilityOn(Resource.Id.DRSLocationDashboard_ButtonUpdate, ViewModel, () => ViewModel.ShowUpdateStockNowButton);
    }

    protected override void RemoveBindings()
    {
      base.RemoveBindings();
      // The adapter is detached from the list before Dispose, so the ListView no longer calls into
      // it, and Dispose then unsubscribes its PropertyChanged handlers from the view model. If the
      // list holds no adapter of this type, the as-cast yields null and nothing is disposed.
      ListViewModelAdapter adapter = sectionList.Adapter as ListViewModelAdapter;
      sectionList.Adapter = null;
      if (adapter != null) {
        adapter.Dispose();
      }
    }

	/// <summary>
	/// Adapter for the section rows: each row's layout depends on the entry's SectionType. The last
	/// MySettings and MyMachines views it built hold the nested lists that its PropertyChanged
	/// handlers refresh.
	/// </summary>
	class ListViewModelAdapter : BaseAdapter
    {
      Activity activity; 
      DRSLocationDashboardViewModel vm;
	  /// <summary>
	  /// Nested list from the most recently inflated MySettings section; the Orders handler
	  /// rebuilds its adapter.
	  /// </summary>
	  ListView stockItemsList;
      /// <summary>
      /// Nested list from the most recently inflated MyMachines section; the Devices handler
      /// rebuilds its adapter.
      /// </summary>
      ListView machineItemsList;
      /// <summary>
      /// Kept so the handler can be unsubscribed before a replacement is added, and again in
      /// Dispose.
      /// </summary>
      PropertyChangedEventHandler ordersChangedHandler;
      PropertyChangedEventHandler devicesChangedHandler;

      public ListViewModelAdapter(Activity activity, DRSLocationDashboardViewModel vm)
      {
        this.activity = activity;
        this.vm = vm;
      }

      public override int Count
      {
        get
        {
          // Count follows the view model's collection, so the positions passed to GetView index
          // into DashboardSections.
          return this.vm.DashboardSections.Count;
        }
      }

      public override Java.Lang.Object GetItem(int position)
      {
        // No Java item is exposed; GetView reads the entry from vm.DashboardSections by position
        // instead.
        return null;
      }

      public override long GetItemId(int position)
      {
        return position;
      }

      public override View GetView(int position, View convertView, ViewGroup parent)
      {
	    DRSLocationDashboardViewModel.DashboardSectionEntry dsEntry = vm.DashboardSections[position];

	    // Dispatches on the section kind; a type that is not listed falls to default and yields no
	    // view.
	    switch (dsEntry.SectionType) {
	      case DRSLocationDashboardViewModel.DashboardSection.MyPlace:
	        return GetMyPlaceView(convertView, parent, dsEntry);

	      case DRSLocationDashboardViewModel.DashboardSection.MyOrder:
	        return GetMyOrderView(convertView, parent, dsEntry);

	      case DRSLocationDashboardViewModel.DashboardSection.MySettings:
	        return GetMySettingsView(convertView, parent, dsEntry);

	      case DRSLocationDashboardViewModel.DashboardSection.MyMachines:
	        return GetMyMachinesView(convertView, parent, dsEntry);

	      default:
	        return null;
	    }
      }
	  
	  /// <summary>
	  /// Applies the shared header font and, when the layout has a collapse icon, makes the header
	  /// toggle the section; sections without that icon skip the toggle entirely.
	  /// </summary>
	  void SectionCommonSettings (View view, DRSLocationDashboardViewModel.DashboardSectionEntry dashboardSection) {
		view.ApplyFont(Resource.Id.DRSLocationDashboardCommon_HeaderTitle, 700, TypefaceStyle.Normal);

	    ImageView collapseImage = view.FindViewById<ImageView>(Resource.Id.DRSLocationDashboardCommon_CollapseIcon);

		if (collapseImage != null) {
		  
		  // The initial state comes from the entry, so re-inflating the section, which GetView
		  // does on each call, restores whatever collapsed or expanded state the user left.
		  LinearLayout content_container = view.FindViewById<LinearLayout>(Resource.Id.DRSLocationDashboardCommon_ContentContainer);
		  manageCollapse (content_container, collapseImage, dashboardSection.Collapsed);

		  // The handler captures the entry, not the view, so the toggle is written to
		  // DashboardSectionEntry.Collapsed and survives later re-inflation. Example: with
		  // Collapsed false, one tap sets it true and hides the content.
		  view.FindViewById<LinearLayout>(Resource.Id.DRSLocationDashboardCommon_Header).Click += delegate(object sender, EventArgs args)
		  {
			dashboardSection.Collapsed = !dashboardSection.Collapsed;
			manageCollapse (content_container, collapseImage, dashboardSection.Collapsed);
		  };
		}
	  } 

	  /// <summary>
	  /// Collapsed hides the content with Gone, removing its space from the row, and shows
	  /// combo_is_opened; expanded shows the content and ExpandHideArrow.
	  /// </summary>
	  void manageCollapse (LinearLayout content_container, ImageView collapseImage, bool collapsed) {
	    if (collapsed) {
		  content_container.Visibility = ViewStates.Gone;
		  collapseImage.SetImageResource (Resource.Drawable.combo_is_opened);
		}
		else {
		  content_container.Visibility = ViewStates.Visible;
		  collapseImage.SetImageResource (Resource.Drawable.ExpandHideArrow);
		}
	  } 

	  View GetMyPlaceView(View convertView, ViewGroup parent, DRSLocationDashboardViewModel.DashboardSectionEntry dashboardSection)
      {
        View v = convertView;	
    	// convertView is overwritten, so every call inflates a new view with no parent root, and
    	// the click handlers below attach only to that fresh view.
    	v = activity.LayoutInflater.Inflate(Resource.Layout.DRSLocationDashboardMyPlaceView, null);

	    SectionCommonSettings (v, dashboardSection);

	    v.ApplyFont(Resource.Id.DRSLocationDashboardMyPlace_Name, 700, TypefaceStyle.Normal);

	    v.ApplyFont(Resource.Id.DRSLocationDashboardMyPlace_Message, 300, TypefaceStyle.Normal);
	    v.ApplyFont(Resource.Id.DRSLocationDashboardMyPlace_ButtonDelete, 500, TypefaceStyle.Normal);
	    v.ApplyText(Resource.Id.DRSLocationDashboardCommon_HeaderTitle, "DRSLocationDashboardMyPlace_Header");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMyPlace_Name, "DRSLocationDashboardMyPlace_Place");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMyPlace_ButtonDelete, "DRSLocationDashboardMyPlace_Delete");

	    // The location name is copied from the view model when the row is built and is not bound,
	    // so a later LocationName change appears only after the row is rebuilt.
	    v.FindViewById<TextView>(Resource.Id.DRSLocationDashboardMyPlace_Message).Text = vm.LocationName;

	    v.FindViewById<ImageView>(Resource.Id.DRSLocationDashboardMyPlace_ButtonDeleteIcon).Click += delegate (object sender, EventArgs args)
	                                                                                    {
		      // The command runs with a null parameter.
		      vm.CommandDeleteLocation.Execute(null);
	                                                                                    };

	    return v;
      }

	  View GetMyOrderView(View convertView, ViewGroup parent, DRSLocationDashboardViewModel.DashboardSectionEntry dashboardSection)
      {
        View v = convertView;	
    	v = activity.LayoutInflater.Inflate(Resource.Layout.DRSLocationDashboardMyOrderView, null);

	    SectionCommonSettings (v, dashboardSection);

        v.ApplyFont(Resource.Id.DRSLocationDashboardMyOrder_Message, 300, TypefaceStyle.Normal);
	    v.ApplyFont(Resource.Id.DRSLocationDashboardMyOrder_ButtonOrderNow, 700, TypefaceStyle.Normal);
	    v.ApplyText(Resource.Id.DRSLocationDashboardCommon_HeaderTitle, "DRSLocationDashboardMyOrder_Header");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMyOrder_Message, "DRSLocationDashboard_OrderMessage");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMyOrder_ButtonOrderNow, "DRSLocationDashboardMyOrder_ButtonOrderNow");

	    TextView message = v.FindViewById<TextView>(Resource.Id.DRSLocationDashboardMyOrder_Message);
	    Button buttonOrder = v.FindViewById<Button>(Resource.Id.DRSLocationDashboardMyOrder_ButtonOrderNow);

	    // With a pending order, the message is filled from the capsule type and the days until
	    // replenishment, then parsed as HTML, and the button runs CommandOrderNow. Without one, a
	    // fixed message is shown and the button is disabled.
	    if (vm.NextOrder != null) {
		  message.TextFormatted = Android.Text.Html.FromHtml (BravedorResources.GetString("DRSLocationDashboard_OrderMessageNext", vm.NextOrder.capsuleType.type, vm.NextOrder.daysToReplenish));

		  buttonOrder.Click += delegate (object sender, EventArgs args)
	                                                                                    {
		        vm.CommandOrderNow.Execute(null);
	                                                                                    };
		}
		else {
		  message.TextFormatted = Android.Text.Html.FromHtml (BravedorResources.GetString("DRSLocationDashboard_OrderMessage"));
		  buttonOrder.Enabled = false;
		}

		// This is set after both branches, so the order button ends invisible but still takes up
		// its layout space.
		buttonOrder.Visibility = ViewStates.Invisible;

	    return v;
      }

      View GetMySettingsView(View convertView, ViewGroup parent, DRSLocationDashboardViewModel.DashboardSectionEntry dashboardSection)
      {    
	    View v = convertView;	
	    v = activity.LayoutInflater.Inflate(Resource.Layout.DRSLocationDashboardMySettingsView, null);

	    SectionCommonSettings (v, dashboardSection);

	    v.ApplyFont(Resource.Id.DRSLocationDashboardMySettings_ServiceTitle, 700, TypefaceStyle.Normal);
		v.ApplyFont(Resource.Id.DRSLocationDashboardMySettings_ItemsTitle, 700, TypefaceStyle.Normal);
		v.ApplyFont(Resource.Id.DRSLocationDashboardMySettings_ButtonDelete, 500, TypefaceStyle.Normal);
		v.ApplyFont(Resource.Id.DRSLocationDashboardMySettings_ButtonEdit, 700, TypefaceStyle.Normal);
		v.ApplyText(Resource.Id.DRSLocationDashboardCommon_HeaderTitle, "DRSLocationDashboardMySettings_Header");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMySettings_ServiceTitle, "DRSLocationDashboardMySettings_Service");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMySettings_ItemsTitle, "DRSLocationDashboardMySettings_Items");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMySettings_ButtonDelete, "DRSLocationDashboardMySettings_Delete");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMySettings_ButtonEdit, "DRSLocationDashboardMySettings_ButtonEdit");

	    // Without image data, the logo view keeps whatever the layout gives it.
	    if (vm.ProviderImageData != null) {
	      ImageView img = v.FindViewById<ImageView>(Resource.Id.DRSLocationDashboardMySettings_ProviderLogo);
        Bitmap image = Utils.LoadBitmap(vm.ProviderImageData);
        img.SetImageBitmap(image);
      }

	    ImageView delBtn = v.FindViewById<ImageView>(Resource.Id.DRSLocationDashboardMySettings_DeleteButtonContainer);
	    delBtn.Click += delegate (object sender, EventArgs args)
                                                                  {
		    vm.CommandDeleteDRS.Execute(null);
                                                                  };

	    stockItemsList = v.FindViewById<ListView>(Resource.Id.DRSLocationDashboardMySettings_StockItemList);
	    // The stock list is built from vm.Orders at inflation time, and the handler below replaces
	    // it wholesale on each Orders change.
	    stockItemsList.Adapter = new DRSStockItemListAdapter(activity, vm.Orders, false);

	    // Each inflation of this section replaces the previous handler, so one "Orders" change
	    // rebuilds the stock adapter once, for the most recently assigned stockItemsList.
	    if (ordersChangedHandler != null) {
	      vm.PropertyChanged -= ordersChangedHandler;
	    }
	    ordersChangedHandler = (sender, args) => {
		    if (args.PropertyName == "Orders") {
		      stockItemsList.Adapter = new DRSStockItemListAdapter(activity, vm.Orders, false);		  
		    }      
	    };
	    vm.PropertyChanged += ordersChangedHandler;

	  Button button = v.FindViewById<Button>(Resource.Id.DRSLocationDashboardMySettings_ButtonEdit);
	  button.Text = BravedorResources.GetString ("DRSLocationDashboardMySettings_ButtonEdit");

	  button.Click += delegate {
	    vm.CommandEditDRS.Execute (null);
	  };

	    // Example: registered and paused disables and greys the delete control but leaves edit
	    // enabled; unregistered also disables edit; registered and not paused leaves both as
	    // inflated.
	    if ((vm.IsDRSRegistered == false) || (vm.IsDRSPaused)) {
	      delBtn.Enabled = false;
		  delBtn.SetImageResource (Resource.Drawable.DRS_HomeDeleteGreyed);		  
	      v.FindViewById<TextView>(Resource.Id.DRSLocationDashboardMySettings_ButtonDelete).SetTextColor (Android.Graphics.Color.ParseColor("#c8c8c8"));
	      
	      if (vm.IsDRSRegistered == false) {
		    button.Enabled = false;
		  }
	    }

	    return v;
      }

	  View GetMyMachinesView(View convertView, ViewGroup parent, DRSLocationDashboardViewModel.DashboardSectionEntry dashboardSection)
      {    
	    View v = convertView;	
	    v = activity.LayoutInflater.Inflate(Resource.Layout.DRSLocationDashboardMachinesView, null);
	  
	    SectionCommonSettings (v, dashboardSection);

        v.ApplyFont(Resource.Id.DRSLocationDashboardMyMachine_ButtonAdd, 700, TypefaceStyle.Normal);
          
	    v.ApplyText(Resource.Id.DRSLocationDashboardCommon_HeaderTitle, "DRSLocationDashboardMyMachine_Header");
	    v.ApplyText(Resource.Id.DRSLocationDashboardMyMachine_ButtonAdd, "DRSLocationDashboardMyMachine_ButtonAdd");

	    machineItemsList = v.FindViewById<ListView>(Resource.Id.DRSLocationDashboardMyMachine_List);
	    // The machine adapter takes the whole view model and reads vm.Devices on every Count and
	    // GetView call.
	    machineItemsList.Adapter = new DRSMachineItemListAdapter(activity, vm);

	    // As with Orders above, a "Devices" change rebuilds the machine adapter, and each redraw
	    // of this section replaces the previous handler.
	    if (devicesChangedHandler != null) {
	      vm.PropertyChanged -= devicesChangedHandler;
	    }
	    devicesChangedHandler = (sender, args) => {
		    if (args.PropertyName == "Devices") {
		      machineItemsList.Adapter = new DRSMachineItemListAdapter(activity, vm);
		    }
	    };
	    vm.PropertyChanged += devicesChangedHandler;
	    
	    Button buttonAdd = v.FindViewById<Button>(Resource.Id.DRSLocationDashboardMyMachine_ButtonAdd);
	    buttonAdd.Click += delegate(object sender, EventArgs args)
      {
		    vm.CommandAddNewMachine.Execute(null);
	    };
	    
	    // Unregistered hides the add button with Gone; registered but paused keeps it visible but
	    // disabled; otherwise it stays enabled.
	    if (vm.IsDRSRegistered == false) {
		  buttonAdd.Visibility = ViewStates.Gone;
		}
		else if (vm.IsDRSPaused) {
		  buttonAdd.Enabled = false;
		}

	    return v;
	  }
	
      /// <summary>
      /// Unsubscribing both handlers removes the view model's references to this adapter, and
      /// clearing the nested adapters stops those lists from calling into them before the base
      /// dispose runs.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
		try {  
		  if (ordersChangedHandler != null) {
		    vm.PropertyChanged -= ordersChangedHandler;
		    ordersChangedHandler = null;
		  }

		  if (devicesChangedHandler != null) {
		    vm.PropertyChanged -= devicesChangedHandler;
		    devicesChangedHandler = null;
		  }

		  if (stockItemsList != null) {
		    this.stockItemsList.Adapter = null;
		  }
		  
		  if (machineItemsList != null) {
		    this.machineItemsList.Adapter = null;
		  }
          base.Dispose(disposing);
		}
		catch (Exception) {
		} 
      } 
        
      /// <summary>
      /// Row adapter for the machine list: rows are recycled through convertView, and each row View
      /// owns one BindingCollection kept in bindingDictionary.
      /// </summary>
      class DRSMachineItemListAdapter : BaseAdapter
      {
        Activity activity;
		DRSLocationDashboardViewModel vm;
        /// <summary>
        /// Holds one entry per distinct row View handed out; this class never removes entries, so
        /// its size tracks the number of row views created, not the number of devices.
        /// </summary>
        Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();
      
        public DRSMachineItemListAdapter(Activity activity, DRSLocationDashboardViewModel vm)
        {
          this.activity = activity;
          this.vm = vm;
        }

        public override Java.Lang.Object GetItem(int position)
        {
          return null;
        }
      
        public override int Count
        {
          get
          {
            return vm.Devices.Count;
          }
        }

	    public override long GetItemId(int position)
        {
          return position;
        }
    
        /// <summary>
        /// Returns the row's existing collection, or creates and stores one, so a recycled row
        /// reuses the same collection.
        /// </summary>
        private BindingCollection GetBindingCollection(View view)
        {
          BindingCollection result;
          if (!this.bindingDictionary.TryGetValue(view, out result))
          {
            result = new BindingCollection(view);
            this.bindingDictionary.Add(view, result);
          }
          return result;
        }
      
        //Per ogni item sulla lista!
        public override View GetView(int position, View convertView, ViewGroup parent)
        {   
          // A recycled convertView is reused, and only a null one triggers inflation.
          View v = convertView;
          if (v == null)
          {
            v = (View)this.activity.LayoutInflater.Inflate(Resource.Layout.DRSLocationDashboardMyMachinesListItem, (ViewGroup)null, false);
          }	
		  
          BindingCollection bindings = this.GetBindingCollection(v);
          // Clearing first detaches the bindings of the device the row showed before. Example: a
          // row that showed device 0 and is recycled for position 5 loses its Name and ModelType
          // bindings to device 0 before it binds device 5.
          bindings.RemoveBindings();

		  var item = vm.Devices[position];
            
          v.ApplyFont(Resource.Id.DRSLocationDashboardMyMachinesListItem_Name, 500, TypefaceStyle.Normal);
          v.ApplyFont(Resource.Id.DRSLocationDashboardMyMachinesListItem_Message, 300, TypefaceStyle.Normal);
          v.ApplyFont(Resource.Id.DRSLocationDashboardMyMachinesListItem_ButtonDelete, 500, TypefaceStyle.Normal);
          v.ApplyText(Resource.Id.DRSLocationDashboardMyMachinesListItem_ButtonDelete, "DRSLocationDashboardMyMachinesListItem_ButtonDelete");
            
          bindings.BindText(Resource.Id.DRSLocationDashboardMyMachinesListItem_Name, item, () => item.Name);
          bindings.BindText(Resource.Id.DRSLocationDashboardMyMachinesListItem_Message, item, () => item.ModelType);

		  ImageView delBtn = v.FindViewById<ImageView>(Resource.Id.DRSLocationDashboardMyMachinesListItem_DeleteButtonContainer);		  
		  // Bound through the row's collection, so a reused row drops its previous Click handler
		  // with its other bindings, and a tap runs CommandDeleteMachine only for the item the row
		  // shows now.
		  bindings.BindClick(delBtn, this.vm.CommandDeleteMachine, item);

		  // While the service is paused, each row's delete control is disabled, its icon greyed
		  // and its label given a light grey text color.
		  if (vm.IsDRSPaused) {
		    delBtn.Enabled = false;
			delBtn.SetImageResource (Resource.Drawable.DRS_HomeDeleteGreyed); 
	        v.FindViewById<TextView>(Resource.Id.DRSLocationDashboardMyMachinesListItem_ButtonDelete).SetTextColor (Android.Graphics.Color.ParseColor("#c8c8c8"));	 
	      }

          return v;
        }  
      
      protected override void Dispose(bool disposing)
        {
		try {  
          // Removes the bindings of every row view this adapter has handed out, so the device
          // items stop updating them.
          foreach (KeyValuePair<View, BindingCollection> pair in this.bindingDictionary)
          {
            pair.Value.RemoveBindings();
          }
          base.Dispose(disposing);
		}
		catch (Exception) {
		} 
      }
      }
    }
  }
}
