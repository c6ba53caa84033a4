/*
 * Runs as a sticky foreground Android service that uses the AltBeacon library to watch for
 * iBeacon-format Bluetooth advertisements, and publishes what the first ranged beacon encodes over
 * MQTT. OnStartCommand configures the parser, notifiers, region and scan timing once, then binds;
 * the library then calls OnBeaconServiceConnect, which starts monitoring. Entering the region
 * switches to the fast foreground scan cycle and starts ranging, and leaving it stops ranging and
 * returns to the slow background cycle. Each non-empty ranging result pauses ranging, splits Id2
 * into a machine byte and a capsule-type byte, reads Id3 as a count, publishes them and resumes
 * ranging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using Android.Support.V4.App;
using GALVEFEN.MobileFramework.Services;
using AltBeaconOrg.BoundBeacon;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using com.bravedor.tallato.Services;
using GALVEFEN.Bravedor.Common;
using Identifier = AltBeaconOrg.BoundBeacon.Identifier;

namespace com.bravedor.tallato
{
	/// <summary>
	/// Data for one ranging pass: the region that was ranged and the beacons seen;
	/// RangingBeaconsInRegion acts only when Beacons is non-empty.
	/// </summary>
	public class RangeEventArgs : System.EventArgs
	{
		public Region Region { get; set; }
		public System.Collections.Generic.ICollection<Beacon> Beacons { get; set; }
	}

	/// <summary>
	/// Data for a monitoring callback; EnteredRegion and ExitedRegion read only Region, to check it
	/// against regionId.
	/// </summary>
	public class MonitorEventArgs : System.EventArgs
	{
		public Region Region { get; set; }
		public int State { get; set; }
	}

	[Service]
	public class BeaconManagerService : Service, IBeaconConsumer
	{
		/// <summary>
		/// Null until OnCreate fetches it, which is why every use goes through ?. and tracing is
		/// silently skipped when it is absent.
		/// </summary>
		private ILogService logService = null;
		/// <summary>
		/// Guards the one-time setup in OnStartCommand against repeated start commands; OnDestroy
		/// clears it so a later start runs the full setup again.
		/// </summary>
		private bool isStarted = false;
		// The UUID below must be "generic", as filled in the beaconParser
		const string UUID = "87349A86-02BA-4C1D-BB9F-93D9BC0C06D1";

		/// <summary>
		/// Unique id of the single region; every callback compares e.Region.UniqueId with it and
		/// ignores any other region.
		/// </summary>
		const string regionId = "BravedorMachine";

		public override void OnCreate()
		{
			// InitializeServices runs before the lookup below so that the ILogService it registers
			// is there to be returned.
			base.OnCreate();

			//Initialize registered services
			InitializeServices();

			//Get service
			logService = ServiceManager.GetService<ILogService>(this);

			logService?.Trace("[BeaconManagerService - onCreate()]");

			//Get the MQTT service instance
			var mqttService = MqttService.Instance;
		}
			
		/// <summary>
		/// Registers the log and asset-manager services under this service instance; OnDestroy
		/// removes them again with RemoveAllServices(this).
		/// </summary>
		private void InitializeServices ()
		{
			ServiceManager.RegisterService<ILogService>(this, new LogService ());

			ServiceManager.RegisterService<GALVEFEN.MobileFramework.IAssetManagerService>(this, new Services.AssetManagerService(Application.Context));
		}
			
		/// <summary>
		/// Created on the first OnStartCommand and shared by all callbacks below; _beaconRegion is
		/// the one region that is both monitored and ranged.
		/// </summary>
		AltBeaconOrg.BoundBeacon.BeaconManager _beaconManager;

		MonitorNotifier _monitorNotifier;
		RangeNotifier _rangeNotifier;
		Region _beaconRegion;

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (!this.isStarted)
			{
				logService?.Trace("[BeaconManagerService - OnStartCommand()] Starting the service");
				this.isStarted = true;

				//
				// Set the required bluetooth beacon iBeacon prefix: 0201041AFF4C00
				// Note that the id's get concatenated so the parser only needs to know about the 20 byte UUID
				//
				int requiredBeaconInfoSize = Resource.String.required_beaconinfo_size;
				// The same string resource id is used as the foreground notification id and to
				// look up the text shown in that notification.
				RunAsForeground(requiredBeaconInfoSize, Resources.GetString(requiredBeaconInfoSize));

				_beaconManager = AltBeaconOrg.BoundBeacon.BeaconManager.GetInstanceForApplication(this);

				var beaconParser = new BeaconParser();
				// AltBeacon layout: bytes 2-3 must equal 0x0215, identifier 1 is bytes 4-19,
				// identifier 2 is bytes 20-21, identifier 3 is bytes 22-23 and byte 24 is the
				// calibrated power. Id2 and Id3 are therefore 16 bits each, which the ushort casts
				// in RangingBeaconsInRegion rely on.
				beaconParser.SetBeaconLayout("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24");

				_beaconManager.BeaconParsers.Add(beaconParser);

				_monitorNotifier = new MonitorNotifier();
				_monitorNotifier.EnterRegionComplete += (object sender, MonitorEventArgs e) =>
				{
					EnteredRegion(sender, e);
				};

				_monitorNotifier.ExitRegionComplete += (object sender, MonitorEventArgs e) =>
				{
					ExitedRegion(sender, e);
				};

				_beaconManager.SetMonitorNotifier(_monitorNotifier);

				_rangeNotifier = new RangeNotifier();
				_rangeNotifier.DidRangeBeaconsInRegionComplete += (object sender, RangeEventArgs e) =>
				{
					RangingBeaconsInRegion(sender, e);
				};

				_beaconManager.SetRangeNotifier(_rangeNotifier);

				// Only identifier 1 is fixed; the null second and third identifiers match any
				// value, so every beacon with this UUID falls in the region whatever its Id2 and
				// Id3.
				_beaconRegion = new Region(regionId, Identifier.Parse(UUID), null, null);

				// Foreground cycle: 1100 ms scans with no pause between them, so scanning is
				// continuous while beacons are in range.
				_beaconManager.SetForegroundScanPeriod(1100);
				_beaconManager.SetForegroundBetweenScanPeriod(0);

				// Background cycle: a 10 s scan followed by 300000 ms (5 minutes) idle.
				_beaconManager.SetBackgroundScanPeriod(10000);
				_beaconManager.SetBackgroundBetweenScanPeriod(300000);

				BeaconManager.AndroidLScanningDisabled = false;

				// Starts in background mode; EnteredRegion switches to the foreground cycle and
				// ExitedRegion switches back.
				_beaconManager.SetBackgroundMode(true);

				// Bind does not start scanning itself; monitoring begins in OnBeaconServiceConnect
				// once the library reports the connection.
				_beaconManager.Bind(this);
			}
			else
			{
				logService?.Trace("[BeaconManagerService - OnStartCommand()] This service was already started");
			}

			// We want this service to continue running until it is explicitly
			// stopped, so return sticky.
			return StartCommandResult.Sticky;
		}

		public override void OnTaskRemoved (Intent rootIntent)
		{
			// Broadcasts the restart action that BootCompletedReceiver listens for, so the service
			// is started again after the app's task is removed.
			SendBroadcast (new Intent ("GALVEFEN.Bravedor.CoffeeMachine.Android.BeaconManagerService.Restart"));
			base.OnTaskRemoved (rootIntent);
		}

		public override IBinder OnBind(Intent intent)
		{
			logService?.Trace("[BeaconManagerService - OnBind()]");

			// Return null because this is a pure started service.
			return null;
		}

		public override void OnDestroy()
		{
			logService?.Trace("[BeaconManagerService - OnDestroy()]");

			// Ranging and monitoring are stopped before Unbind releases the library connection.
			_beaconManager.StopRangingBeaconsInRegion(_beaconRegion);
			_beaconManager.StopMonitoringBeaconsInRegion(_beaconRegion);
			
			_beaconManager.Unbind(this);

			StopForeground(true);

			this.isStarted = false;

			//Destroy all registered services
			ServiceManager.RemoveAllServices(this);

			base.OnDestroy();
		}

		void RunAsForeground (int notificationId, string contentText) 
		{
			Intent intent = new Intent (this, typeof (SplashScreenView));
			PendingIntent pendingIntent = PendingIntent.GetActivity (this, 0, intent, PendingIntentFlags.UpdateCurrent);

			Notification notification = new NotificationCompat.Builder (this)
				.SetSmallIcon(Resource.Drawable.ic_notification)
				.SetContentTitle(Resources.GetString(Resource.String.app_name))
				.SetContentText(contentText)
				.Build();

			//This is where the app is transformed in a service to run in the foreground
			StartForeground(notificationId, notification);
		}

		void ShowNotification (int notificationId, string contentText) 
		{
			Intent intent = new Intent (this, typeof (SplashScreenView));
			PendingIntent pendingIntent = PendingIntent.GetActivity (this, 0, intent, PendingIntentFlags.UpdateCurrent);

			Notification notification = new NotificationCompat.Builder (this)
				.SetSmallIcon(Resource.Drawable.ic_notification)
				.SetContentTitle(GetType().Name)
				.SetContentText(contentText)
				.SetAutoCancel(true) // automatically removes the notification when user taps it
				.Build();

			var notificationManager = (NotificationManager)GetSystemService(NotificationService);
			notificationManager.Notify(notificationId, notification);
		}

		/// <summary>
		/// Called by the library after Bind; monitoring raises the enter and exit events that
		/// switch ranging on and off.
		/// </summary>
		public void OnBeaconServiceConnect()
		{
			_beaconManager.StartMonitoringBeaconsInRegion(_beaconRegion);
		}

		void DeterminedStateForRegion(object sender, MonitorEventArgs e)
		{
			if (e.Region.UniqueId == regionId)
			{
				if (e.State == 1)
				{
					logService?.Trace("[BeaconManagerService - DeterminedStateForRegion()] Beacons visible");
				}
				else if (e.State == 0)
				{
					logService?.Trace("[BeaconManagerService - DeterminedStateForRegion()] No beacons visible");
				}
			}
		}

		/// <summary>
		/// On entering the region, the foreground cycle takes effect and ranging begins, so
		/// identifiers and distances are read while the beacons are near.
		/// </summary>
		void EnteredRegion(object sender, MonitorEventArgs e)
		{
			if (e.Region.UniqueId == regionId)
			{
				logService?.Trace("[BeaconManagerService - EnteredRegion()] Beacons visible");

				_beaconManager.SetBackgroundMode(false);

				_beaconManager.StartRangingBeaconsInRegion(_beaconRegion);
			}
		}

		/// <summary>
		/// Reverses EnteredRegion: ranging stops and scanning drops back to the slow background
		/// cycle.
		/// </summary>
		void ExitedRegion(object sender, MonitorEventArgs e)
		{
			if (e.Region.UniqueId == regionId)
			{
				logService?.Trace("[BeaconManagerService - ExitedRegion()] No beacons visible");

				_beaconManager.StopRangingBeaconsInRegion(_beaconRegion);

				_beaconManager.SetBackgroundMode(true);
			}
		}

		void RangingBeaconsInRegion(object sender, RangeEventArgs e)
		{
			if ((e.Region.UniqueId == regionId) && (e.Beacons.Count > 0))
			{
				// Ranging is paused while this result is handled and is restarted at the end of
				// this block.
				_beaconManager.StopRangingBeaconsInRegion(_beaconRegion);

				logService?.Trace($"[BeaconManagerService - RangingBeaconsInRegion()] Found");

				// Takes whichever beacon the collection yields first, which is not necessarily the
				// nearest one.
				var beacon = e.Beacons.First ();

				//Logging
				logService?.Trace ($"[BeaconManagerService - RangingBeaconsInRegion()] Beacon info - {beacon}");
				logService?.Trace ($"BeaconManagerService - RangingBeaconsInRegion()] Beacon RSSI {beacon.Rssi}");

				// The distance bands only choose a trace message; a NaN distance fails all three
				// comparisons and lands in the final branch.
				if (beacon.Distance <= 0.5)
				{
					logService?.Trace($"[BeaconManagerService - RangingBeaconsInRegion()] Distance <= .5");
					
				}
				else if (beacon.Distance > 0.5 && beacon.Distance <= 10.0)
				{
					logService?.Trace($"[BeaconManagerService - RangingBeaconsInRegion()] .5 < Distance <= 10");
				}
				else if (beacon.Distance > 10.0)
				{
					logService?.Trace($"[BeaconManagerService - RangingBeaconsInRegion()] Distance > 10");
				}
				else
				{
					logService?.Trace($"[BeaconManagerService - RangingBeaconsInRegion()] Distance unknown");
				}

				var macAddress = beacon.BluetoothAddress;

				// Id2 packs two bytes. For example, Id2 0x0312 gives machinePrefix 0x03 (3) from
				// the high byte and capsuleTypePrefix 0x12 (18) from the low byte.
				ushort data = (ushort)beacon.Id2.ToInt ();

				//First byte
				//This returns a one byte representation of the first 8 bits of the data. Unsigned values between 0 and 255 are represented properly, but bits  are lost.
				byte machinePrefix = (byte)((data >> 8) & 0xff);

				//Second byte
				//This returns a one byte representation of the second 8 bits of the data. Unsigned values between 0 and 255 are represented properly, but bits are lost.
				byte capsuleTypePrefix = (byte)(data & 0xff);

                //This is the capsule count int
				var capsuleCount = (ushort)beacon.Id3.ToInt ();

				//Build the topic
				var topic = "/replenish/" + machinePrefix + "/" + MqttService.Instance.ClientId;

				// machinePrefix is used twice: in the topic, for example /replenish/3/ followed by
				// the MQTT client id, and as MachineType in the payload.
				var mqttMessageType = new MqttMessageType {
					MacAddress = macAddress,
					MachineType = machinePrefix,
					CapsuleType = capsuleTypePrefix,
					CapsuleCount = capsuleCount
				};

				//MQTT - Send the info to our server
				MqttService.Instance.MqttClientPublish (topic, mqttMessageType);

				//Start ranging again
				_beaconManager.StartRangingBeaconsInRegion(_beaconRegion);
			}
		}
	}
}
