/*
 * Lists location items for a pre-registered setup and passes the tapped item to
 * CommandSelectLocation. SetupView finds the list, attaches a ListViewModelAdapter built on the
 * shared base adapter and subscribes ItemClick. ApplyBindings then sets the fonts and localized
 * texts of the message and the next button. The adapter keeps one BindingCollection per row view,
 * binding each row's name text on attach and removing those bindings on detach.
 */
using System;
using System.Collections.Generic;
using GALVEFEN.MobileFramework.Android;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALVEFEN.MobileFramework.MVVM;
using GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels;
using Android.Graphics;

namespace com.bravedor.tallato.Views
{
  [RegisterViewAttribute(Name = "DRSPreregisteredRenameLocationViewModel")]
  class DRSPreregisteredRenameLocationView : BaseView<DRSPreregisteredRenameLocationViewModel>
  {
    ListView LocationList;

	public DRSPreregisteredRenameLocationView()
		: base(Resource.Layout.DRSPreregisteredRenameLocationView)
    {
    }

	public DRSPreregisteredRenameLocationView(IntPtr javaReference, JniHandleOwnership transfer)
        : base(Resource.Layout.DRSPreregisteredRenameLocationView)
    {
    }

    /// <summary>
    /// e.Position indexes ViewModel.Items directly, which holds as long as the list rows map
    /// one-to-one, in order, to Items.
    /// </summary>
    private void ItemClick (object sender, AdapterView.ItemClickEventArgs e)
      {
        var item = ViewModel.Items[e.Position];
        ViewModel.CommandSelectLocation.Execute(item);
      }
    protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View result = base.SetupView(inflater, container, savedInstanceState);

      LocationList = result.FindViewById<ListView>(Resource.Id.RenameLocationListView);
	    // The ListView is passed to the adapter as its target, along with the activity and the
	    // view model.
	    LocationList.Adapter = new ListViewModelAdapter(LocationList, Activity, ViewModel);
		LocationList.ItemClick += ItemClick;

      return result;      
    }

    protected override void ApplyBindings()
    {
      base.ApplyBindings();

      ApplyFont(Resource.Id.PreregisteredRenameLocation_NextButton, 700, TypefaceStyle.Normal);
      ApplyFont(Resource.Id.PreregisteredRenameLocation_Message, 500, TypefaceStyle.Normal);      

      ApplyText(Resource.Id.PreregisteredRenameLocation_NextButton, "DRS_Preregistered_Rename_Great");
      ApplyText(Resource.Id.PreregisteredRenameLocation_Message, "DRS_Preregistered_Rename_Message");
    }

    protected override void RemoveBindings()
    {
      base.RemoveBindings();
    }

    class ListViewModelAdapter : BaseListViewModelAdapter<DRSPreregisteredRenameLocationViewModel, DRSLocationSimpleItemViewModel>
    {
      Dictionary<View, BindingCollection> bindingDictionary = new Dictionary<View, BindingCollection>();

      public ListViewModelAdapter(object target, Activity activity, DRSPreregisteredRenameLocationViewModel viewModel)
        : base(target, activity, viewModel)
      {
      }
	  
      protected override int GetResourceLayoutId(int position)
      {
        return Resource.Layout.DRSLocationLocationRenameListEntry;
      }

      /// <summary>
      /// Reuses the collection stored for this row view or creates one, so
      /// DetachItemTemplateBindings can find the view's bindings later.
      /// </summary>
      protected override void AttachItemTemplateBindings(DRSLocationSimpleItemViewModel item, View view)
      {
        BindingCollection bindings;
        
        if (!this.bindingDictionary.TryGetValue(view, out bindings))
        {
          bindings = new BindingCollection(view);
          this.bindingDictionary.Add(view, bindings);
        }

	    view.ApplyFont(Resource.Id.DRSLocationNameListEntry_Name, 700, TypefaceStyle.Normal);

        bindings.BindText(Resource.Id.DRSLocationNameListEntry_Name, item, () => item.Text);
      }

      protected override void DetachItemTemplateBindings(DRSLocationSimpleItemViewModel item, View view)
      {
        // The indexer throws if this view was never attached, so each detach must follow an attach
        // for the same view; removing the entry lets a later attach create a fresh collection.
        this.bindingDictionary[view].RemoveBindings();
        this.bindingDictionary.Remove(view);
      }
    }
  }
}
