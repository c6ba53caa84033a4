/*
 * Handles the alarms set by AlarmManagerService: it deserializes the recipe blob from the intent
 * and, when that yields an item, posts a notification whose tap opens MainView with the same blob.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using GALVEFEN.Bravedor.CoffeeMachine.Core;

namespace com.bravedor.tallato
{
    [BroadcastReceiver]
    public class AlarmReceiver : BroadcastReceiver
	{ 
		public override void OnReceive (Context context, Intent intent)
		{ 
            string blob = intent.GetStringExtra("blob");
            RecipeScheduledItem rsi = RecipeScheduledItem.Deserialize(blob);
            // A blob that deserializes to null posts nothing.
            if (rsi != null)
            {				
                //notification
                var notIntent = new Intent(context, typeof(MainView));
                notIntent.PutExtra("blob", blob);
                var stackBuilder = Android.App.TaskStackBuilder.Create(context);
                // Adds MainView's parent activities to the stack, so back navigation from the
                // opened screen goes through them.
                stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(com.bravedor.tallato.MainView)));
                stackBuilder.AddNextIntent(notIntent);   
                // OneShot lets the tap fire once; UpdateCurrent swaps in the new blob if a
                // matching pending intent already exists.
                var pendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);
                Android.App.Notification.Builder builder = new Android.App.Notification.Builder(context)
                   .SetAutoCancel(true) 
                   .SetContentIntent(pendingIntent) 
                   .SetContentTitle(context.GetString(Resource.String.app_name))
                   .SetContentText(string.Format(BravedorResources.GetString("SchedulingRecipeMessage"), rsi.Name))
                   .SetPriority((int)Android.App.NotificationPriority.Max)
                   .SetDefaults(Android.App.NotificationDefaults.Vibrate | Android.App.NotificationDefaults.Sound)
                   .SetSmallIcon(Resource.Drawable.scheduledmessagenotification);

                // SetVisibility exists only from API level 21, so older devices skip it.
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                   builder.SetVisibility(Android.App.NotificationVisibility.Public);
                } 

                Notification notification = builder.Build();
                NotificationManager notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
                // Every alarm posts with id 0, so a newer notification replaces one still shown.
                notificationManager.Notify(0, notification);
			}
		} 
	} 
}
