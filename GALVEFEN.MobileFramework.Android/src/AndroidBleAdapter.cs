/*
 * Implements the framework's BLE adapter on top of Android's default Bluetooth adapter, using the
 * LE scan API that takes a callback object. Two scans can run side by side, and both filter on the
 * same service UUID. In discovery, this object is the scan callback and reports each device whose
 * name starts with "Y5" once per run through DeviceDiscovered. In the RSSI feed, a nested handler
 * reports every matching advertisement through DeviceRSSIUpdated. Logging goes through the log
 * service passed to Init, and IsDiscovering and IsRSSIFeeding are set by the start and stop
 * methods.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using GALVEFEN.MobileFramework.Bluetooth;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidBleAdapter : Java.Lang.Object, IBleAdapter, BluetoothAdapter.ILeScanCallback
    {
        public ILogService logger;

        /// <summary>
        /// Devices already reported in the current discovery run. StartDiscover clears it, and
        /// OnLeScan checks it by name so each name raises DeviceDiscovered only once per run.
        /// </summary>
        private List<AndroidBleDevice> discoveredDevices = new List<AndroidBleDevice>();
        /// <summary>
        /// Passed as the only UUID filter to both StartLeScan calls, so only advertisements for
        /// this service reach either callback.
        /// </summary>
        private const string serviceUuid = "00035b03-58e6-07dd-021a-08123a000300"; // MLDP service
        public Context Context;
        /// <summary>
        /// Set from the local adapter's address on each StartDiscover; it stays null until the
        /// first call.
        /// </summary>
        public string MACAddress;

        public AndroidBleAdapter(Context context)
        {
            this.Context = context;
            this.logger = null;
        }

        /// <summary>
        /// A separate scan callback for the RSSI feed, so the feed can be started and stopped apart
        /// from the discovery scan, which uses the adapter object itself as its callback.
        /// </summary>
        private class RSSIUpdateHandler : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
        {
            System.Action<BluetoothDevice, int> rssiUpdateAction;

            public RSSIUpdateHandler(System.Action<BluetoothDevice, int> rssiUpdateAction)
            {
                this.rssiUpdateAction = rssiUpdateAction;
            }

            public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
            {
                // Checks the name for null first so StartsWith is never called on null; devices
                // with no name are dropped.
                if ((device.Name != null) && (device.Name.StartsWith("Y5")))
                {
                    rssiUpdateAction?.Invoke(device, rssi);
                }
            }
        }

        #region IBleAdapter implementation

        /// <summary>
        /// Forwards only when Init has supplied a logger, because the constructor sets it to null,
        /// so calls made before Init are dropped.
        /// </summary>
        public void Log(string format, params string[] args)
        {
            if (logger != null)
            {
                logger.Trace(format, args);
            }
        }

        public void Init(ILogService logger)
        {
            this.logger = logger;
        }

        public event BleDeviceDiscoveredEventHandler DeviceDiscovered;
        public event BleDeviceRSSIUpdateEventHandler DeviceRSSIUpdated;


        /// <summary>
        /// Only logs and then completes; the scan methods below do not depend on it being called.
        /// </summary>
        public async Task OpenAsync()
        {
            Log("OpenAsync");
        }

        public async Task CloseAsync()
        {
            Log("CloseAsync");
        }

        public void StartDiscover()
        {
            Log("StartDiscover");

            // If there is no adapter or Bluetooth is off, this throws before MACAddress, the
            // device list or IsDiscovering change.
            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
                throw new System.NullReferenceException("adapter");
            if (!adapter.IsEnabled)
                throw new System.NullReferenceException("BT adapter not enabled");

            this.MACAddress = adapter.Address;
            // Because the list is cleared here, devices found in an earlier run are reported again
            // in the new one.
            this.discoveredDevices.Clear();
            // The adapter object itself is the callback, so the results arrive in OnLeScan below.
            adapter.StartLeScan(new Java.Util.UUID[] { Java.Util.UUID.FromString(AndroidBleAdapter.serviceUuid) }, this);
            IsDiscovering = true;
        }

        public void StopDiscover()
        {
            Log("StopDiscover");

            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
                throw new System.NullReferenceException("adapter");

            // Stops only the scan registered with this object; a running RSSI feed goes on.
            adapter.StopLeScan(this);
            IsDiscovering = false;
        }

        private RSSIUpdateHandler rssiUpdateHandler;

        public void StartRSSIFeed()
        {
            // Repeated calls return here, so a second handler is never registered over the first
            // one.
            if (IsRSSIFeeding) return;

            Log("StartRSSIFeed");

            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
                throw new System.NullReferenceException("adapter");
            if (!adapter.IsEnabled)
                throw new System.NullReferenceException("BT adapter not enabled");

            // Each RSSI event wraps the device in a new AndroidBleDevice, unlike discovery, which
            // stores and reuses its wrappers.
            System.Action<BluetoothDevice, int> rssiUpdateAction = (BluetoothDevice device, int rssi) =>
            { 
                DeviceRSSIUpdated?.Invoke(this, new BleDeviceRSSIUpdateEventArgs() { Device = new AndroidBleDevice(this, device), RSSI = rssi });
            };

            rssiUpdateHandler = new RSSIUpdateHandler(rssiUpdateAction);
            adapter.StartLeScan(new Java.Util.UUID[] { Java.Util.UUID.FromString(AndroidBleAdapter.serviceUuid) }, rssiUpdateHandler);
            IsRSSIFeeding = true;
        }


        public void StopRSSIFeed()
        {
            if (!IsRSSIFeeding) return;

            Log("StopRSSIFeed");

            var adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
                throw new System.NullReferenceException("adapter");

            // Must be given the same handler instance that StartLeScan received; it is then
            // cleared so the next start builds a fresh one.
            adapter.StopLeScan(rssiUpdateHandler);
            rssiUpdateHandler = null;
            IsRSSIFeeding = false;
        }


        public bool IsEnabled
        {
            get { return BluetoothAdapter.DefaultAdapter != null ? BluetoothAdapter.DefaultAdapter.IsEnabled : false; }
        }

        public bool IsDiscovering { get; set; }

        public bool IsRSSIFeeding { get; set; }

        public bool IsAvailable
        {
            get { return BluetoothAdapter.DefaultAdapter != null; }
        }
        #endregion

        #region BluetoothAdapter.ILeScanCallback implementation

        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            // Every advertisement is logged, including those the filter below rejects.
            Log("OnLeScan {0}", device.Name);

            // With no subscriber, the device is not recorded, so it can still be reported once
            // someone subscribes. For example, two advertisements from "Y5A" raise one event,
            // because the second finds "Y5A" already in the list.
            if ((DeviceDiscovered != null) 
                    && (!this.discoveredDevices.Exists(d => d.Name == device.Name)) 
                    && (device.Name != null) 
                    && (device.Name.StartsWith("Y5")))
            {
                var btdev = new AndroidBleDevice(this, device);
                this.discoveredDevices.Add(btdev);
                DeviceDiscovered(this, new BleDeviceDiscoveredEventArgs() { Device = btdev });
            }
        }

        #endregion

    }
}
