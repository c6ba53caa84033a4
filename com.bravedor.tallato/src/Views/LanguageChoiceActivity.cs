/*
 * Activity that only runs the base OnCreate and sets no content view.
 */
using Android.App;
using Android.OS;
using Android.Preferences;
using Java.Lang;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.Bravedor.Common;
using Android.Graphics;

namespace com.bravedor.tallato.Views
{
	[Activity(Label = "LanguageChoiceActivity")]
	public class LanguageChoiceActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
	}
}
