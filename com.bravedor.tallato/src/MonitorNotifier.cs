using System;
using AltBeaconOrg.BoundBeacon;

namespace com.bravedor.tallato
{
    /// <summary>
    /// Adapts AltBeacon's monitoring callbacks into .NET events carrying the region.
    /// </summary>
    public class MonitorNotifier : Java.Lang.Object, IMonitorNotifier
    {
        public event EventHandler<MonitorEventArgs> EnterRegionComplete;
        public event EventHandler<MonitorEventArgs> ExitRegionComplete;

        public void DidEnterRegion(Region region)
        {
            if (EnterRegionComplete != null)
            {
                EnterRegionComplete(this, new MonitorEventArgs { Region = region });
            }
        }

        public void DidExitRegion(Region region)
        {
            if (ExitRegionComplete != null)
            {
                ExitRegionComplete(this, new MonitorEventArgs { Region = region });
            }
        }

        public void DidDetermineStateForRegion(int state, Region region)
        {
        }
    }
}
