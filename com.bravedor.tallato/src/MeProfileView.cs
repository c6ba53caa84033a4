using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Profile of the logged user: name, nickname, e-mail and country.
    /// </summary>
    public class MeProfileView : BaseView<MeProfileViewModel>
    {
        public MeProfileView() : base(Resource.Layout.MeProfileView)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.txtProfileFullName, 700);

            var user = ViewModel.LoggedUser;
            Bindings.BindText(Resource.Id.txtProfileFullName, user, () => user.FullName);
            Bindings.BindText(Resource.Id.txtProfileNickname, user, () => user.BravedorNickname);
            Bindings.BindText(Resource.Id.txtProfileMail, user, () => user.Mail);
            Bindings.BindText(Resource.Id.txtProfileCountry, user, () => user.Country);
        }
    }
}
