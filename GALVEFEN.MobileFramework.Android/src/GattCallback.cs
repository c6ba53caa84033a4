/*
 * Receives Android GATT events for one AndroidBluetoothConnection and applies their effects to it.
 * Each connection state change is stored in the connection's State, and a successful service
 * discovery sets IsServicesDiscovered. Characteristic notifications are routed to the matching
 * AndroidBleCharacteristic through the connection's service lookup. Each instance takes a number
 * from a shared static counter, which appears in the state log lines so callbacks from different
 * instances can be told apart. The remaining callbacks only log or call the base.
 */
using GALVEFEN.MobileFramework.Bluetooth;
using Android.Bluetooth;
using System.Threading;

namespace GALVEFEN.MobileFramework.Android
{
    public class GattCallback : BluetoothGattCallback
    {
        /// <summary>
        /// Shared by all instances and incremented atomically in the constructor, so the first
        /// instance gets 1.
        /// </summary>
        static int gid;

        int id;
        AndroidBluetoothConnection connection;

        public GattCallback(AndroidBluetoothConnection connection)
        {
            this.connection = connection;
            Interlocked.Increment(ref gid);
            this.id = gid;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            connection.Log(newState.ToString());
            base.OnConnectionStateChange(gatt, status, newState);

            // Stored for every state, including ones the switch below only logs under default.
            connection.State = newState;

            switch (newState)
            {
                case ProfileState.Disconnected:
                    connection.Log("Disconnected [{0}]", this.id.ToString());
                    break;
                case ProfileState.Connecting:
                    connection.Log("Connecting... [{0}]", this.id.ToString());
                    break;
                case ProfileState.Connected:
                    connection.Log("Connected [{0}]", this.id.ToString());
                    break;
                case ProfileState.Disconnecting:
                    connection.Log("Disconnecting... [{0}]", this.id.ToString());
                    break;
                default:
                    connection.Log("StateChangd: " + newState.ToString());
                    break;
            }

        }
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            // On failure IsServicesDiscovered is left as it was and is not reset to false.
            if (status == GattStatus.Success)
            {
                this.connection.IsServicesDiscovered = true;
                this.connection.Log("Services discovered");

            }
            else
                this.connection.Log("Error discovering services");

            base.OnServicesDiscovered(gatt, status);
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            connection.Log("OnCharacteristicWrite: " + status + " uid " + characteristic.Uuid);

            base.OnCharacteristicWrite(gatt, characteristic, status);
        }
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            connection.Log("OnCharacteristicRead: " + status + " uid " + characteristic.Uuid);
            base.OnCharacteristicRead(gatt, characteristic, status);
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic gattCharacteristic)
        {
            // Reads the value from the platform characteristic before any lookup takes place.
            var val = gattCharacteristic.GetValue();

            // Looks up by service UUID and then by characteristic UUID string. A notification for
            // a service or characteristic that has no wrapper is dropped.
            var ble_service = this.connection.GetService(gattCharacteristic.Service.Uuid.ToString());
            if (ble_service != null)
            {
                // The as-cast gives null for any IBleCharacteristic of another type, and that
                // notification is dropped as well.
                var ble_char = ble_service.GetCharacteristic(gattCharacteristic.Uuid.ToString()) as AndroidBleCharacteristic;
                if (ble_char != null)
                {
                    ble_char.NotifyChanged(val);
                }
            }
            base.OnCharacteristicChanged(gatt, gattCharacteristic);
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
        }

        public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorRead(gatt, descriptor, status);
        }

        /// <summary>
        /// RSSI readings on the connection are not forwarded anywhere here; only the base method is
        /// called.
        /// </summary>
        public override void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, GattStatus status)
        {
            base.OnReadRemoteRssi(gatt, rssi, status);
        }

        public override void OnReliableWriteCompleted(BluetoothGatt gatt, GattStatus status)
        {
            base.OnReliableWriteCompleted(gatt, status);
        }

    }
}
