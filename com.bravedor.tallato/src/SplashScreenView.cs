/*
 * Launcher activity that shows a splash layout, waits 2000 ms, then builds the image cache on a
 * background task. Afterwards, on the UI thread, it starts BeaconManagerService and MainView with
 * a push-up transition. NoHistory keeps the splash out of the back stack.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;

namespace com.bravedor.tallato
{
    [Activity(Label = "my bravedor machine",
        Theme = "@style/Theme.Splash",
        MainLauncher = true,
        ScreenOrientation = ScreenOrientation.Portrait,
        Icon = "@drawable/ic_logo",
        NoHistory = true)]
    public class SplashScreenView : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.page_splash_screen);
            // Posted to the main looper, so the scheduler captured below belongs to the UI thread.
            this.handler.PostDelayed(() =>
            {
                Task.Run(async () =>
                {
                    await Utils.InitializeImageCache(this.Resources);
                }).ContinueWith(x =>
                {
                    this.StartService(new Intent(this, typeof(BeaconManagerService)));
                    // The original OnCreate bundle is passed as the activity options.
                    this.StartActivity(new Intent(this, typeof(MainView)), bundle);
                    this.OverridePendingTransition(Resource.Animation.push_up_in, Resource.Animation.push_up_out);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }, 2000);
        }

        /// <summary>
        /// Field initializer, so the Handler exists before OnCreate posts to it.
        /// </summary>
        private Handler handler = new Handler(Looper.MainLooper);
    }
}
