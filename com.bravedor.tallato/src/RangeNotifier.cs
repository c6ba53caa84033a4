/*
 * Adapts the AltBeacon ranging callback into a .NET event. The class derives from Java.Lang.Object
 * so that it can be handed to Java as an IRangeNotifier. Each DidRangeBeaconsInRegion call is
 * forwarded to subscribers as a RangeEventArgs that carries the same beacon collection and region.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using AltBeaconOrg.BoundBeacon;

namespace com.bravedor.tallato
{
    public class RangeNotifier : Java.Lang.Object, IRangeNotifier
    {
        public event EventHandler<RangeEventArgs> DidRangeBeaconsInRegionComplete;

        public void DidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region)
        {
            OnDidRangeBeaconsInRegion(beacons, region);
        }

        void OnDidRangeBeaconsInRegion(ICollection<Beacon> beacons, Region region)
        {
            // With no subscribers attached, the ranging result is simply dropped.
            if (DidRangeBeaconsInRegionComplete != null)
            {
                DidRangeBeaconsInRegionComplete(this,
                        new RangeEventArgs
                        {
                            Beacons = beacons,
                            Region = region
                        });
            }
        }
    }
}
