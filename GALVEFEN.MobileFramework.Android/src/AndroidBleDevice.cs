/*
 * Wraps an Android BluetoothDevice as an IBleDevice and hands out connection objects that run one
 * GATT session each. AndroidBleDevice only forwards the name, address and log calls, and
 * CreateConnection binds a new AndroidBluetoothConnection to it. ConnectAsync opens GATT with a
 * GattCallback that updates State and IsServicesDiscovered, polls those fields through
 * AsyncUtilities.WaitFor, and then builds the Services list, setting write types and enabling
 * notifications along the way. GetService and WriteAsync use the Services list and gatt handle
 * that ConnectAsync fills, so ConnectAsync has to finish first. All log lines pass through the
 * device to the adapter and are prefixed with the device name.
 */
using System;
using GALVEFEN.MobileFramework.Bluetooth;
using Android.Runtime;
using Android.Content;
using Android.Bluetooth;
using Android.Util;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidBleDevice : IBleDevice
    {
        /// <summary>
        /// Supplies the Context that ConnectGatt needs and the log sink shared by every connection
        /// made from this device.
        /// </summary>
        public AndroidBleAdapter Adapter;
        public BluetoothDevice Device;

        public AndroidBleDevice(AndroidBleAdapter adapter, BluetoothDevice device)
        {
            this.Adapter = adapter;
            this.Device = device;
        }

        #region IBleDevice implementation

        public void Log(string format, params string[] args)
        {
            // The format is applied here, so args must match its placeholders or string.Format
            // throws.
            Adapter.Log("{0}: {1}", Device.Name, string.Format(format, args));
        }

        public string Name {
            get { return Device.Name; }
        }

        public string Address {
            get { return Device.Address; }
        }

        /// <summary>
        /// Each call returns an independent connection with its own GATT handle and state, and
        /// nothing here keeps or reuses earlier ones.
        /// </summary>
        public IBleConnection CreateConnection()
        {
            Adapter.Log("Create connection for " + Device.Name);
			return new AndroidBluetoothConnection(this);
        }
        #endregion
    }

    /// <summary>
    /// One connection per CreateConnection call; it owns the BluetoothGatt until DisconnectAsync or
    /// Close.
    /// </summary>
    public class AndroidBluetoothConnection : IBleConnection
    {
        private const string MLDP_PRIVATE_SERVICE = "00035b03-58e6-07dd-021a-08123a000300";
        private const string MLDP_DATA_PRIVATE_CHAR = "00035b03-58e6-07dd-021a-08123a000301";

        AndroidBleDevice device;
        /// <summary>
        /// Stays null until ConnectAsync and is set back to null by a completed DisconnectAsync,
        /// while Close leaves it set.
        /// </summary>
        BluetoothGatt gatt;

        /// <summary>
        /// Filled only by ConnectAsync and searched by GetService, so it stays empty before the
        /// first connect.
        /// </summary>
        public List<AndroidBleService> Services;

        /// <summary>
        /// Starts as Disconnected, and ConnectAsync, DisconnectAsync and IsConnected all read it.
        /// </summary>
        public ProfileState State;
        public bool IsServicesDiscovered;

        /// <summary>
        /// The same token goes to every wait on this connection.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        CancellationToken token;

        public AndroidBluetoothConnection(AndroidBleDevice device)
        {
            this.device = device;
            this.gatt = null;
            this.Services = new List<AndroidBleService>();
            this.State = ProfileState.Disconnected;
            this.IsServicesDiscovered = false;

            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }


        public void Log(string format, params string[] args)
        {
            device.Log(format, args);
        }

        /// <summary>
        /// The call runs as two waits of up to 30 seconds each (connect, then discovery) and then a
        /// synchronous pass over the discovered services.
        /// </summary>
        public async Task ConnectAsync()
        {
            this.device.Log("Connect GATT on thread [{0}]", Thread.CurrentThread.ManagedThreadId.ToString());

            // The callback writes State and IsServicesDiscovered, which the waits below poll.
            this.gatt = device.Device.ConnectGatt(device.Adapter.Context, false, new GattCallback(this));

            // Reset after ConnectGatt so the wait depends on a callback that arrives after this
            // point.
            State = ProfileState.Disconnected;
            this.gatt.Connect();

            await AsyncUtilities.WaitFor(() => State == ProfileState.Connected, token, TimeSpan.FromSeconds(30), true);

            this.device.Log("Discover services");
            // Reset before DiscoverServices so a stale true from an earlier run cannot end the
            // wait early.
            IsServicesDiscovered = false;
            this.gatt.DiscoverServices();
            await AsyncUtilities.WaitFor(() => IsServicesDiscovered, token, TimeSpan.FromSeconds(30), true);

            // Rebuilt on every connect so GetService only sees characteristics from this GATT
            // session.
            Services.Clear();

            // Every discovered service is added, even one whose characteristics are all skipped.
            foreach (var service in this.gatt.Services)
            {
                this.device.Log("Found service {0}", service.Uuid.ToString());
                var ble_service = new AndroidBleService(service);
                Services.Add(ble_service);

                foreach (var characteristic in service.Characteristics)
                {
                    this.device.Log("Found characteristic {0}", characteristic.Uuid.ToString());

                    // the Service Changed characteristic of the Generic Attribute service is skipped
                    if ((service.Uuid.ToString() == "00001801-0000-1000-8000-00805f9b34fb") && (characteristic.Uuid.ToString() == "00002a05-0000-1000-8000-00805f9b34fb"))        
                    {
                        this.device.Log("{0} characteristic not supported", characteristic.Uuid.ToString());
                        continue;
                    }

                    var ble_characteristic = new AndroidBleCharacteristic(characteristic, device);
                    ble_service.Characteristics.Add(ble_characteristic);

                    // Only the WriteNoResponse bit is tested, so a characteristic that supports
                    // both write kinds gets NoResponse.
                    if ((characteristic.Properties & GattProperty.WriteNoResponse) != 0)
                    {
                        this.Log("Set write type NoResponse");
                        characteristic.WriteType = GattWriteType.NoResponse;
                    }
                    else
                    {
                        this.Log("Set write type Default");
                        characteristic.WriteType = GattWriteType.Default;
                    }
                    // Notifications are enabled for characteristics with the Indicate or Notify
                    // property.
                    if ((characteristic.Properties & (GattProperty.Indicate | GattProperty.Notify)) != 0)
                    {
                        this.Log("Set notification on characteristic");
                        this.gatt.SetCharacteristicNotification(characteristic, true);

                        // Any of the three throws below ends ConnectAsync partway through, which
                        // leaves the GATT connected and Services only partly built.
                        BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(Java.Util.UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                        if (descriptor == null)
                            throw new System.Exception("Cannot find standard descriptor");

                        this.Log("Set descriptor");
                        // Writing the client configuration descriptor is what makes the remote
                        // device send changes; SetCharacteristicNotification alone only enables
                        // local delivery.
                        if (!descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray()))
                            throw new System.Exception("Cannot set standard descriptor");

                        this.Log("Write descriptor");
                        // The return value only reports whether the write was started, and the
                        // loop moves on without waiting for it to complete.
                        if (!this.gatt.WriteDescriptor(descriptor))
                            throw new System.Exception("Cannot write standard descriptor");
                    }
                }
            }
            this.device.Log("Connection completed on thread [{0}]", Thread.CurrentThread.ManagedThreadId.ToString());
        }

        /// <summary>
        /// Calling this a second time does nothing, because a completed first call sets gatt to
        /// null.
        /// </summary>
        public async Task DisconnectAsync()
        {
            try
            {
                this.device.Log("Disconnect GATT on thread [{0}]", Thread.CurrentThread.ManagedThreadId.ToString());
                if (gatt != null)
                {
                    gatt.Disconnect();
                    // Waits up to 10 seconds for the callback to report Disconnected before
                    // closing; any exception, including a timeout, is swallowed so disconnect
                    // never throws.
                    await AsyncUtilities.WaitFor(() => State == ProfileState.Disconnected, token, TimeSpan.FromSeconds(10), true);
                    // If the wait above throws, this line and the next are skipped, so gatt stays
                    // open and still set.
                    gatt.Close();
                    gatt = null;
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task WriteAsync(IBleCharacteristic characteristic, byte[] data)
        {
            // Runs on a pool thread; returns once the write is queued, not when
            // OnCharacteristicWrite reports its result.
            await Task.Factory.StartNew(() =>
            {
                this.device.Log("WriteAsync: on thread [{0}]", Thread.CurrentThread.ManagedThreadId.ToString());

                // A characteristic from another implementation is skipped without an error, so the
                // returned task completes successfully.
                var ch = characteristic as AndroidBleCharacteristic;
                if (ch == null)
                {
                    this.device.Log("Characteristic is not for Android");
                    return;
                }

                // SetValue only stores the bytes in the local characteristic object, and
                // WriteCharacteristic then sends them using the write type chosen in ConnectAsync.
                if (!ch.Characteristic.SetValue(data))
                {
                    this.device.Log("Error setting value of characteristic: " + characteristic.Uuid);
                    throw new System.Exception("Error setting value of characteristic: " + characteristic.Uuid);
                }

                // An exception thrown inside the lambda faults the task, and the await rethrows it
                // to the caller.
                if (!this.gatt.WriteCharacteristic(ch.Characteristic))
                {
                    this.device.Log("Error writing to characteristic: " + characteristic.Uuid);
                    throw new System.Exception("Error writing to characteristic: " + characteristic.Uuid);
                }
            });
        }

        /// <summary>
        /// Because the method is not async, it throws at the call itself rather than returning a
        /// faulted task.
        /// </summary>
        public Task<byte[]> ReadAsync(IBleCharacteristic characteristic)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The match is an exact string comparison, so the argument must have the same format and
        /// casing as Uuid.ToString(); the method returns null when no service matches, including
        /// before ConnectAsync.
        /// </summary>
        public IBleService GetService(string uuid)
        {
            return this.Services.FirstOrDefault(x => x.Uuid.ToString() == uuid);
        }

        /// <summary>
        /// Releases the GATT handle without waiting for a disconnect and does nothing when gatt is
        /// null; because gatt is not cleared here, a later DisconnectAsync still calls Disconnect
        /// on it.
        /// </summary>
        public void Close()
        {
            this.gatt?.Close();
        }

        /// <summary>
        /// Reports the last state the callback set, so it can read false while a connect is still
        /// in progress.
        /// </summary>
        public bool IsConnected()
        {
			return this.State == ProfileState.Connected;
        }

        bool Connected() => this.State == ProfileState.Connected;

        /// <summary>
        /// Returns the flag set by GattCallback.OnServicesDiscovered.
        /// </summary>
        bool ServicesDiscovered() => this.IsServicesDiscovered;

    }
}
