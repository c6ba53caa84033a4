/*
 * Runs as an Android service that, once started, promotes itself to the foreground and keeps
 * publishing fixed replenish messages over MQTT from a background thread. OnCreate registers the
 * logging and asset services and then resolves the logger, so the registration has to come first.
 * OnStartCommand uses the isStarted flag so that only the first start launches the worker thread
 * and posts the foreground notification. doWork then loops forever over two hard-coded entries and
 * publishes each one twice per cycle. OnDestroy clears the flag and removes the foreground
 * notification.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.Bravedor.Common;
using com.bravedor.tallato.Services;

namespace com.bravedor.tallato.AndroidService
{
    [Service]
    public class BeaconManagerServiceFake : Service
    {
        /// <summary>
        /// Resolved in OnCreate; every use goes through ?. so a missing log service only skips
        /// tracing.
        /// </summary>
        ILogService logService;
        /// <summary>
        /// Set by the first OnStartCommand and cleared in OnDestroy; it keeps repeated start
        /// requests from spawning extra worker threads.
        /// </summary>
        bool isStarted;


        public override void OnCreate()
        {
            base.OnCreate();

            // Registration must precede the lookup below, otherwise GetService would have no
            // ILogService to return.
            InitializeServices();
            logService = ServiceManager.GetService<ILogService>();
            logService?.Trace($"[{GetType().Name} - onCreate()]");
            var mqtsss = MqttService.Instance;
        }

        private void InitializeServices()
        {
            ServiceManager.RegisterService<ILogService>(this, new LogService());
            ServiceManager.RegisterService<GALVEFEN.MobileFramework.IAssetManagerService>(this, new AssetManagerService(Application.Context));
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            logService?.Trace($"[{GetType().Name} - OnStartCommand()]");

            // Android can deliver OnStartCommand many times for one running service; only the
            // first call does the setup, and later calls just log.
            if (!isStarted)
            {
                logService?.Trace($"[{GetType().Name} - OnStartCommand()] Starting the service");
                isStarted = true;

                // doWork never returns and sleeps between publishes, so it runs on its own thread
                // rather than on the main thread that delivers service callbacks.
                new System.Threading.Thread(new System.Threading.ThreadStart(() => { doWork(); })).Start();

                // The same string resource id serves both as the foreground notification id and as
                // the key for the notification text.
                var notificationId = Resource.String.consumptionDispatcher_foregroundNotification_text;
                this.runAsForeground(notificationId, this.Resources.GetString(notificationId));
            }
            else
            {
                logService?.Trace($"[{GetType().Name} - OnStartCommand()] This service was already started");
            }

            // Sticky asks Android to recreate the service after killing it, which calls
            // OnStartCommand again, possibly with a null intent.
            return StartCommandResult.Sticky;
        }

        private void doWork()
        {
            string mac;
            int type;
            byte machineType;
            byte capsuleType;
            ushort capsulesCount;
            string topicProgress;
            MqttMessageType progressMessage;

            while (true)
            {
                mac = "AA:BB:CC:DD:EE:00";
                type = 1;
                // machineType takes bits 8 to 15 of type and capsuleType takes bits 0 to 7; for
                // type = 1 this gives machineType 0 and capsuleType 1, so the topic is
                // "/replenish/0/" plus the client id.
                machineType = (byte)((type >> 8 & 0xff));
                capsuleType = (byte)((type >> 0 & 0xff));
                capsulesCount = 4;
                topicProgress = "/replenish/" + machineType + "/" + MqttService.Instance.ClientId;
                progressMessage = new MqttMessageType() { MacAddress = mac, MachineType = machineType, CapsuleType = capsuleType, CapsuleCount = capsulesCount };
                MqttService.Instance.MqttClientPublish(topicProgress, progressMessage);
                // Each message is published twice, 100 ms apart, followed by an 800 ms pause, so
                // one loop pass takes about 1.8 s plus publish time.
                Thread.Sleep(100);
                progressMessage = new MqttMessageType() { MacAddress = mac, MachineType = machineType, CapsuleType = capsuleType, CapsuleCount = capsulesCount };
                MqttService.Instance.MqttClientPublish(topicProgress, progressMessage);
                Thread.Sleep(800);

                // The second entry uses the MAC without separators and a count of 5; type 2 gives
                // machineType 0 and capsuleType 2, so it goes to the same topic as the first
                // entry.
                mac = "AABBCCDDEE00";
                type = 2;
                machineType = (byte)((type >> 8 & 0xff));
                capsuleType = (byte)((type >> 0 & 0xff));
                capsulesCount = 5;
                topicProgress = "/replenish/" + machineType + "/" + MqttService.Instance.ClientId;
                progressMessage = new MqttMessageType() { MacAddress = mac, MachineType = machineType, CapsuleType = capsuleType, CapsuleCount = capsulesCount };
                MqttService.Instance.MqttClientPublish(topicProgress, progressMessage);
                Thread.Sleep(100);
                progressMessage = new MqttMessageType() { MacAddress = mac, MachineType = machineType, CapsuleType = capsuleType, CapsuleCount = capsulesCount };
                MqttService.Instance.MqttClientPublish(topicProgress, progressMessage);
                Thread.Sleep(800);
            }
        }


        /// <summary>
        /// Returning null means clients cannot bind to this service and can only start it.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            logService?.Trace($"[{GetType().Name} - OnBind()]");
            return null;
        }

        public override void OnDestroy()
        {
            logService?.Trace($"[{GetType().Name} - OnDestroy()]");
            // Clearing the flag lets a later start command on this instance run the startup branch
            // again; StopForeground(true) also removes the notification.
            isStarted = false;

            StopForeground(true);
            base.OnDestroy();
        }

        /// <summary>
        /// Builds the notification, titled with the application name, that StartForeground needs to
        /// keep the service in the foreground.
        /// </summary>
        private void runAsForeground(int notificationId, string contentText)
        {
            var intent = new Intent(this, typeof(SplashScreenView));
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            var notification = new NotificationCompat.Builder(this)
                                .SetSmallIcon(Resource.Drawable.logo_80)
                                .SetContentTitle(this.Resources.GetString(Resource.String.ApplicationName))
                                .SetContentText(contentText)
                                .Build();

            StartForeground(notificationId, notification);
        }

        /// <summary>
        /// Posts an ordinary notification titled with the class name; SetAutoCancel dismisses it
        /// when the user taps it.
        /// </summary>
        private void ShowNotification(int notificationId, string contentText)
        {
            var intent = new Intent(this, typeof(SplashScreenView));
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            var notification = new NotificationCompat.Builder(this)
                                .SetSmallIcon(Resource.Drawable.logo_80)
                                .SetContentTitle(GetType().Name)
                                .SetContentText(contentText)
                                .SetAutoCancel(true)
                                .Build();

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.Notify(notificationId, notification);
        }
    }
}
