using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Descaling overview: the lit circle and text for the machine's scale level, the suggestion,
    /// runs and duration texts, and a button that starts the descaling guide.
    /// </summary>
    public class DecalcifyView : BaseView<DecalcifyViewModel>
    {
        public DecalcifyView() : base(Resource.Layout.rem_decalcify_view)
        {
        }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();

            ApplyFont(Resource.Id.decview_text, 300);
            ApplyFont(Resource.Id.decview_btn_start, 700);

            Bindings.BindHtml(Resource.Id.decview_suggestion, ViewModel, () => ViewModel.SuggestionTopHtml);
            Bindings.BindHtml(Resource.Id.decview_runs, ViewModel, () => ViewModel.RunToGoHtml);
            Bindings.BindHtml(Resource.Id.decview_duration, ViewModel, () => ViewModel.DurationHtml);
            Bindings.BindText(Resource.Id.decview_text, ViewModel, () => ViewModel.Text);

            Bindings.BindVisibilityOn(Resource.Id.decview_runs, ViewModel, () => ViewModel.ShowRunToGoHtml);
            Bindings.BindVisibilityOn(Resource.Id.decview_circle_green, ViewModel, () => ViewModel.IsGreenCircleOn);
            Bindings.BindVisibilityOn(Resource.Id.decview_circle_yellow, ViewModel, () => ViewModel.IsYellowCircleOn);
            Bindings.BindVisibilityOn(Resource.Id.decview_circle_red, ViewModel, () => ViewModel.IsRedCircleOn);

            Bindings.BindClick(Resource.Id.decview_btn_start, ViewModel.CommandDecalcify);
        }
    }
}
