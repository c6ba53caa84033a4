/*
 * Wraps an Android GATT characteristic and relays value-change notifications to subscribers of
 * Changed, splitting a value of more than one byte into one event per byte. It logs through its
 * owning device.
 */
using System;
using GALVEFEN.MobileFramework.Bluetooth;
using Android.Bluetooth;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidBleCharacteristic : IBleCharacteristic
    {
        public BluetoothGattCharacteristic Characteristic;
        private AndroidBleDevice Device;

        public AndroidBleCharacteristic(BluetoothGattCharacteristic characteristic, AndroidBleDevice device)
        {
            this.Device = device;
            this.Characteristic = characteristic;

        }
        public string Uuid
        {
            get
            {
                return Characteristic.Uuid.ToString();
            }
        }

        public event BleCharacteristichChangedEventHandler Changed;

        /// <summary>
        /// Called from GattCallback.OnCharacteristicChanged. For example, the bytes {0x01, 0x02,
        /// 0x03} give three Changed events of one byte each, in order. A one-byte or empty array is
        /// passed through as a single event.
        /// </summary>
        public void NotifyChanged(Byte[] data)
        {
			// With no subscribers, the data is dropped without logging, even when it is null.
			if (Changed != null)
			{
				if (data == null)
				{
					Device.Log("AndroidBleCharacteristic notification on {0} bytes buffer is null", Uuid);
					return;
				}
				if (data.Length > 1)
				{
					Device.Log("AndroidBleCharacteristic notification on " + Uuid + " bytes count " + data.Length);
					for (int i = 0; i < data.Length; i++)
					{
						Changed(this, new BleCharacteristichChangedEventArgs() { Data = new[] { data[i] } });
					}
				}
				else
				{
					Changed(this, new BleCharacteristichChangedEventArgs() { Data = data });
				}
			}
        }
    }
}
