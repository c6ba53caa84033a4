/*
 * List item view model for one capsule type and product package. It keeps the type and description
 * and, when the package has an image URL, passes Utils.GetHttpImage a callback that stores the
 * returned bytes. Image changes raise property-changed notifications for binding, while quantity
 * changes raise OnItemModified so an owner can react.
 */
using GALVEFEN.MobileFramework.MVVM;
using System;
using GALVEFEN.Bravedor.Common.DRS;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core.ViewModels
{
	public class DRSStockItemViewModel : ListViewModelItem
	{
	    private byte[] _ImageData;
        private string _Quantity;
	    public DRS.DRSCapsuleType DRSCapsuleType { get; }
	    public string Type { get; private set; }
		public string Description { get; private set; }
	    public event EventHandler OnItemModified;
	    public byte[] ImageData
	    {
            get
            {
                return _ImageData;
            }
	        set
	        {
                if (_ImageData == value) return;
                _ImageData = value;
	            NotifyPropertyChanged(nameof(ImageData));	                
	        }
	    }

	    public string Quantity
	    {
	        get
	        {
	            return _Quantity;
	        }
	        set
	        {
	            _Quantity = value;
	            // Fires on every set, even when the value is unchanged, and passes null as the
	            // event arguments.
	            OnItemModified?.Invoke(this, null);
	        }
	    }
	    public DRSStockItemViewModel(DRS.DRSCapsuleType DRSCapsuleType, DRS.DRSProductPackage DRSProductPackage)
		{
		    this.DRSCapsuleType = DRSCapsuleType;
            if (!string.IsNullOrWhiteSpace(DRSProductPackage.imageUrl) && ImageData == null)
            {
                Utils.GetHttpImage(DRSProductPackage.imageUrl, v =>
                {
                    ImageData = v;
                });
            }
		    Type = DRSCapsuleType.type;
		    Description = DRSProductPackage.description;
		    // Assigned through the field rather than the property so construction does not raise
		    // OnItemModified.
		    _Quantity = "";

		}
        protected override void Dispose(bool disposing)
        {
        }
    }
}
