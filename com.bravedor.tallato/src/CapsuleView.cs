using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Capsule page: image, name and description, a buy button and, for capsules with a radar,
    /// a details button that opens the radar page.
    /// </summary>
    public class CapsuleView : BaseView<CapsuleViewModel>
    {
        public CapsuleView() : base(Resource.Layout.rem_capsule_view)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.capview_name, 700);
            ApplyFont(Resource.Id.capview_description, 300);

            var capsule = ViewModel.Capsule;
            Bindings.BindImage(Resource.Id.capview_image, capsule, "CapsuleID", x => Utils.GetCapsuleImage((string)x, Activity.Resources));
            Bindings.BindText(Resource.Id.capview_name, capsule, () => capsule.Name);
            Bindings.BindText(Resource.Id.capview_description, capsule, () => capsule.Description);
            Bindings.BindVisibilityOn(Resource.Id.capview_btn_details, capsule, () => capsule.HasRadar);

            Bindings.BindClick(Resource.Id.capview_btn_details, ViewModel.CommandDetails);
            Bindings.BindClick(Resource.Id.capview_btn_buy, ViewModel.CommandBuy);
        }
    }
}
