/*
 * Event-argument types that carry a discovered BLE device, a device with its signal-strength
 * reading, or raw characteristic bytes.
 */
using System;

namespace GALVEFEN.MobileFramework.Bluetooth
{
    public class BleDeviceDiscoveredEventArgs : EventArgs
    {
        public IBleDevice Device;
    }

    public class BleDeviceRSSIUpdateEventArgs : EventArgs
    {
        public IBleDevice Device;
        public int RSSI;
    }

	public class BleCharacteristichChangedEventArgs : EventArgs 
	{
        public byte[] Data;
    }
}
