/*
 * Lists the view model's machines in a ListView whose first row is a header built from the same
 * cell layout, so each list position is one past its item's index. ApplyBindings relies on
 * ctlMachines having been set in SetupView, and it sets the fonts, the adapter and the row click
 * handler. RemoveBindings clears the adapter and detaches the click handler. The nested adapter
 * keeps one binding collection per item so that detaching an item can release exactly the bindings
 * made for it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;

namespace com.bravedor.tallato
{
	public class MachineSelectionView : BaseView<MachineSelectionViewModel>
    {
        ListView ctlMachines;

        public MachineSelectionView() : base(Resource.Layout.MA_MachineSelectionView) { }

        /// <summary>
        /// This constructor ignores the Java handle and the ownership arguments and builds the view
        /// from the same layout as the default constructor.
        /// </summary>
        public MachineSelectionView(IntPtr javaReference, JniHandleOwnership transfer) : base(Resource.Layout.MA_MachineSelectionView) { }

        protected override View SetupView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.SetupView(inflater, container, savedInstanceState);

            ctlMachines = view.FindViewById<ListView>(Resource.Id.ctl_Machines);
            // The header is inflated without a parent and without attaching it, and AddHeaderView
            // then places it at list position 0.
            var headerView = inflater.Inflate(Resource.Layout.MA_MachineSelectionCell, null, false);
            ctlMachines.AddHeaderView(headerView);

            return view;
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.ctl_Title, 300);
            ApplyFont(Resource.Id.ctl_Message, 300);
            ApplyFont(Resource.Id.ctl_SelectionMachineSeriesName, 700);
            ApplyFont(Resource.Id.ctl_SelectionMachineName, 300);

            ctlMachines.Adapter = new ListViewModelAdapter(ctlMachines, Activity, ViewModel);
            ctlMachines.ItemClick += MachinesItemClick;
		}
		
        protected override void RemoveBindings()
        {
            base.RemoveBindings();

            ctlMachines.Adapter = null;
            ctlMachines.ItemClick -= MachinesItemClick;
		}

		private void MachinesItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header and selects nothing. For example, a tap at position 3
            // selects Items[2].
            if (e.Position > 0)
            {
                var machine = ViewModel.Items[e.Position - 1];
                ViewModel.CommandSelectMachine.Execute(machine);
			}
        }

        class ListViewModelAdapter : BaseListViewModelAdapter<MachineSelectionViewModel, MachineSelectionItemViewModel>
        {
			/// <summary>
			/// Maps each item to the bindings made for its current cell view, so a later attach or
			/// detach can find them and release them.
			/// </summary>
			Dictionary<MachineSelectionItemViewModel, BindingCollection> bindingDictionary = new Dictionary<MachineSelectionItemViewModel, BindingCollection>();

			public ListViewModelAdapter(object target, Activity activity, MachineSelectionViewModel viewModel) : base(target, activity, viewModel) {}

			protected override int GetResourceLayoutId(int position) { return Resource.Layout.MA_MachineSelectionCell; }

            protected override void AttachItemTemplateBindings(MachineSelectionItemViewModel item, View view)
			{
				BindingCollection bindingCollection;
				// A recycled item releases its earlier collection and gets one for the current view,
				// replacing the entry rather than adding a second one.
				if ( bindingDictionary.TryGetValue(item, out bindingCollection) )
				{
					bindingCollection.RemoveBindings();
				}
				bindingCollection = new BindingCollection(view);
				bindingDictionary[item] = bindingCollection;
				
				bindingCollection.BindText(Resource.Id.ctl_SelectionMachineName, item, () => item.Name);
                bindingCollection.BindClick(Resource.Id.ctl_InformationButton, item.CommandEdit, item);
            }
			
			protected override void DetachItemTemplateBindings(MachineSelectionItemViewModel item, View view)
            {
                // The indexer throws if the item has no entry, so a detach is expected only after
                // a matching attach.
                bindingDictionary[item].RemoveBindings();
                bindingDictionary.Remove(item);
            }
		}
	}
}
