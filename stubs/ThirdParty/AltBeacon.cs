// Stand-in for AltBeacon (AltBeaconOrg.BoundBeacon): beacons come from the host command
// `beacon ID1 ID2 ID3 [ADDRESS]`; a beacon entering a monitored region goes to the monitor notifier, and to
// the range notifier of each ranged region it matches.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon
{
	public class Identifier : Java.Lang.Object
	{
		readonly string value;
		Identifier(string value) { this.value = value.ToLowerInvariant(); }
		public static Identifier Parse(string value) => new Identifier(value);
		public int ToInt() => value.StartsWith("0x") ? Convert.ToInt32(value.Substring(2), 16) : int.Parse(value);
		public override string ToString() => value;
		public override bool Equals(object o) => o is Identifier i && i.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	public class Region : Java.Lang.Object
	{
		readonly Identifier[] ids;
		public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3) { UniqueId = uniqueId; ids = new[] { id1, id2, id3 }; }
		public string UniqueId { get; }
		internal bool Matches(Beacon b) => ids.Zip(new[] { b.Id1, b.Id2, b.Id3 }, (r, x) => r == null || r.Equals(x)).All(m => m);
	}

	public class Beacon : Java.Lang.Object
	{
		public Identifier Id1 { get; internal set; }
		public Identifier Id2 { get; internal set; }
		public Identifier Id3 { get; internal set; }
		public string BluetoothAddress { get; internal set; }
		/// <summary>Unknown: the host gives no signal strength.</summary>
		public double Distance => double.NaN;
		public int Rssi => 0;
		public override string ToString() => "id1: " + Id1 + " id2: " + Id2 + " id3: " + Id3;
	}

	public class BeaconParser : Java.Lang.Object
	{
		public BeaconParser SetBeaconLayout(string beaconLayout) => this;
	}

	public interface IBeaconConsumer { void OnBeaconServiceConnect(); }
	public interface IRangeNotifier { void DidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region); }
	public interface IMonitorNotifier
	{
		void DidEnterRegion(Region region);
		void DidExitRegion(Region region);
		void DidDetermineStateForRegion(int state, Region region);
	}

	public class BeaconManager : Java.Lang.Object
	{
		static readonly BeaconManager instance = new BeaconManager();
		IMonitorNotifier monitorNotifier; IRangeNotifier rangeNotifier;
		readonly List<Region> monitored = new List<Region>(), ranged = new List<Region>(), inside = new List<Region>();
		public static bool AndroidLScanningDisabled { get; set; }
		public IList<BeaconParser> BeaconParsers { get; } = new List<BeaconParser>();
		BeaconManager() { Host.Commands["beacon"] = Seen; }
		public static BeaconManager GetInstanceForApplication(Context context) => instance;
		public void SetForegroundScanPeriod(long p) { }
		public void SetForegroundBetweenScanPeriod(long p) { }
		public void SetBackgroundScanPeriod(long p) { }
		public void SetBackgroundBetweenScanPeriod(long p) { }
		public void SetBackgroundMode(bool backgroundMode) { }
		public void SetMonitorNotifier(IMonitorNotifier notifier) => monitorNotifier = notifier;
		public void SetRangeNotifier(IRangeNotifier notifier) => rangeNotifier = notifier;
		public void Bind(IBeaconConsumer consumer) => Host.Post(consumer.OnBeaconServiceConnect);
		public void Unbind(IBeaconConsumer consumer) { monitored.Clear(); ranged.Clear(); inside.Clear(); }
		public void StartMonitoringBeaconsInRegion(Region region) => monitored.Add(region);
		public void StopMonitoringBeaconsInRegion(Region region) { monitored.Remove(region); inside.Remove(region); }
		public void StartRangingBeaconsInRegion(Region region) { if (!ranged.Contains(region)) ranged.Add(region); }
		public void StopRangingBeaconsInRegion(Region region) => ranged.Remove(region);

		void Seen(string args)
		{
			var p = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length < 3) { Host.Print("usage: beacon ID1 ID2 ID3 [ADDRESS]"); return; }
			var b = new Beacon { Id1 = Identifier.Parse(p[0]), Id2 = Identifier.Parse(p[1]), Id3 = Identifier.Parse(p[2]), BluetoothAddress = p.Length > 3 ? p[3] : null };
			foreach (var r in monitored.Where(r => r.Matches(b) && !inside.Contains(r)).ToList())
			{
				inside.Add(r);
				monitorNotifier?.DidEnterRegion(r);
				monitorNotifier?.DidDetermineStateForRegion(1, r);
			}
			foreach (var r in ranged.Where(r => r.Matches(b)).ToList()) rangeNotifier?.DidRangeBeaconsInRegion(new List<Beacon> { b }, r);
		}
	}
}

namespace AndroidAltBeacon.Beacon.Service { class Marker { } }
namespace Org.Altbeacon.Beacon { class Marker { } }
