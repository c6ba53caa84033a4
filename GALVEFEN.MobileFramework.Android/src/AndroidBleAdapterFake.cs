/*
 * Implements IBleAdapter for Android setups where BLE is not supported. It reports Bluetooth as
 * unavailable, disabled and idle, and accepts Init without keeping the logger. Every open, close,
 * scan and RSSI method throws PlatformNotSupportedException.
 */
using System;
using GALVEFEN.MobileFramework.Bluetooth;
using Android.Bluetooth;
using Android.Runtime;
using GALVEFEN.MobileFramework.Services;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Android
{
	public class AndroidBleAdapterFake : Java.Lang.Object, IBleAdapter
	{
        public bool IsAvailable { get { return false; } }

        public bool IsEnabled { get { return false; } }

        /// <summary>
        /// The setter discards its value, so the flag stays false.
        /// </summary>
        public bool IsDiscovering { get { return false; }  private set { } }

        public bool IsRSSIFeeding { get { return false; } private set { } }

		/// <summary>
		/// Never raised, since no scanning takes place.
		/// </summary>
		public event BleDeviceDiscoveredEventHandler DeviceDiscovered;
		public event BleDeviceRSSIUpdateEventHandler DeviceRSSIUpdated;

		public AndroidBleAdapterFake()
		{
		}

		public void Init(ILogService logger)
		{
		}

        /// <summary>
        /// Because the method is async, the exception is stored in the returned task and surfaces
        /// when that task is awaited, not at the call itself.
        /// </summary>
        public async Task OpenAsync()
		{
            throw new PlatformNotSupportedException();
		}

        public async Task CloseAsync()
        {
            throw new PlatformNotSupportedException();
        }

        public void StartDiscover()
		{
            throw new PlatformNotSupportedException();
        }

		public void StopDiscover()
		{
			throw new PlatformNotSupportedException();
		}

		public void StartRSSIFeed()
		{
			throw new PlatformNotSupportedException();
		}

		public void StopRSSIFeed()
		{
			throw new PlatformNotSupportedException();
		}
	}
}
