/*
 * Shows a recipe text view whose TextEmptyMessage text is bound to RecipeText, and opens the soft
 * keyboard each time bindings are applied. The keyboard is toggled through the activity's
 * InputMethodManager, which is kept in a field.
 */
using System;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Android.Support.V4.App;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Views.InputMethods;

namespace com.bravedor.tallato
{
    public class RecipeEditTextView : BaseView<RecipeEditTextViewModel>
    {
        private View view;
        private EditText edittext;
        private InputMethodManager manager;

        public RecipeEditTextView() : base(Resource.Layout.RecipeEditTextLayout) { }

        public RecipeEditTextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Resource.Layout.RecipeEditTextLayout) { }

        protected override void ApplyBindings()
        {
            base.ApplyBindings();
            // The fragment's root view is fetched here because the edit text is looked up from it.
            this.view = GetView();

            ApplyFont(Resource.Id.TextEmptyMessage, 300);

            this.edittext = view.FindViewById<EditText>(Resource.Id.SignatureEditText);
            // This runs before the text binding, so the keyboard request happens as soon as the
            // view is bound.
            showForcedKeyboard(edittext, this.Activity);
            this.Bindings.BindText(Resource.Id.TextEmptyMessage, ViewModel, () => ViewModel.RecipeText);
        }

        private void showForcedKeyboard(EditText editText, FragmentActivity activity)
        {
            this.manager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
            // ToggleSoftInput flips the keyboard state, so if the keyboard is already showing,
            // this call hides it instead.
            manager.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.None);                
        }
    }

}
