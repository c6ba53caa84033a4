/*
 * Wraps an Android GATT service together with the AndroidBleCharacteristic wrappers that callers
 * add to its public list. GattCallback finds characteristics here by UUID string.
 */
using GALVEFEN.MobileFramework.Bluetooth;
using Android.Bluetooth;
using System.Collections.Generic;
using System.Linq;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidBleService : IBleService
    {
        private BluetoothGattService service;
        public List<AndroidBleCharacteristic> Characteristics;

        public AndroidBleService(BluetoothGattService service)
        {
            this.service = service;
            this.Characteristics = new List<AndroidBleCharacteristic>();
        }

        public string Uuid
        {
            get
            {
                return service.Uuid.ToString();
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive string against the UUID text. It returns null when
        /// nothing matches, and the first entry when there are duplicates.
        /// </summary>
        public IBleCharacteristic GetCharacteristic(string uuid)
        {
            return Characteristics.FirstOrDefault(x => x.Uuid.ToString() == uuid);
        }
    }
}
