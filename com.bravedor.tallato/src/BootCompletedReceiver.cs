/*
 * Starts BeaconManagerService when the device finishes booting, and again whenever the service's
 * OnTaskRemoved broadcasts its restart action.
 */
using Android.Content;
using Android.App;
using Android.Support.V4.App;

namespace com.bravedor.tallato
{
	[BroadcastReceiver] 
	[IntentFilter (new [] { "android.intent.action.BOOT_COMPLETED", "GALVEFEN.Bravedor.CoffeeMachine.Android.BeaconManagerService.Restart" })]
	public class BootCompletedReceiver : BroadcastReceiver
	{
		// Repeated starts are harmless: the service's isStarted flag makes later start commands
		// skip its setup and only log.
		public override void OnReceive (Context context, Intent intent)
		{
			context.StartService (new Intent (context, typeof(BeaconManagerService)));
		}

		void ShowNotification (Context context, int notificationId, string contentText) 
		{
			Intent intent = new Intent (context, typeof (SplashScreenView));

			//Bring the activity to the front if it is already running
			intent.AddFlags (ActivityFlags.ReorderToFront);

			PendingIntent pendingIntent = PendingIntent.GetActivity (context, 0, intent, PendingIntentFlags.UpdateCurrent);

			Notification notification = new NotificationCompat.Builder (context)
				.SetSmallIcon(Resource.Drawable.ic_notification)
				.SetContentTitle(GetType().Name)
				.SetContentText(contentText)
				.SetContentIntent(pendingIntent)
				.SetAutoCancel(true)
				.Build();

			var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			notificationManager.Notify(notificationId, notification);
		}
	}
}
