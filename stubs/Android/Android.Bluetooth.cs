// Stand-in for the Android platform: Android.Bluetooth. The adapter is enabled (the host command
// `bluetooth off|on` switches it); while it is on, the one device in range is the coffee machine
// (Android.Bluetooth.Machine.cs), which scans report and GATT connections reach.
using System;
using System.Collections.Generic;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
	[Flags] public enum GattProperty { Read = 2, WriteNoResponse = 4, Write = 8, Notify = 16, Indicate = 32 }
	public enum GattStatus { Success = 0, Failure = 257 }
	public enum GattWriteType { NoResponse = 1, Default = 2 }
	public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }

	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public interface ILeScanCallback { void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord); }
		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();
		bool enabled = true;
		/// <summary>Switching it off takes the machine out of range and drops its connections.</summary>
		public bool IsEnabled { get => enabled; internal set { enabled = value; if (!value) Machine.OutOfRange(); } }
		public string Address => "02:00:00:00:00:00";
		public bool StartLeScan(ILeScanCallback callback) => StartLeScan(null, callback);
		public bool StartLeScan(UUID[] serviceUuids, ILeScanCallback callback) => enabled && Machine.Scan(serviceUuids, callback);
		public void StopLeScan(ILeScanCallback callback) => Machine.StopScan(callback);
	}

	public sealed class BluetoothDevice : Java.Lang.Object
	{
		internal BluetoothDevice(string name, string address) { Name = name; Address = address; }
		public string Address { get; private set; }
		public string Name { get; private set; }
		public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
		{
			var gatt = new BluetoothGatt(callback);
			gatt.Connect();
			return gatt;
		}
	}

	public sealed class BluetoothGatt : Java.Lang.Object
	{
		internal readonly BluetoothGattCallback Callback;
		internal bool Connected, Closed, Notifying;
		internal BluetoothGatt(BluetoothGattCallback callback) { Callback = callback; }
		public IList<BluetoothGattService> Services { get; } = new List<BluetoothGattService>();
		public void Close() => Closed = true;
		public bool Connect() => Machine.Connect(this);
		public void Disconnect() => Machine.Disconnect(this);
		public bool DiscoverServices() => Machine.DiscoverServices(this);
		public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) { Notifying = enable; return true; }
		public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic) => Machine.Write(this, characteristic);
		public bool WriteDescriptor(BluetoothGattDescriptor descriptor) => Machine.WriteDescriptor(this, descriptor);
	}

	public abstract class BluetoothGattCallback : Java.Lang.Object
	{
		public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
		public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
		public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
		public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
		public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, GattStatus status) { }
		public virtual void OnReliableWriteCompleted(BluetoothGatt gatt, GattStatus status) { }
		public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
	}

	public class BluetoothGattService : Java.Lang.Object
	{
		internal BluetoothGattService(UUID uuid) { Uuid = uuid; }
		public UUID Uuid { get; }
		public IList<BluetoothGattCharacteristic> Characteristics { get; } = new List<BluetoothGattCharacteristic>();
	}

	public class BluetoothGattCharacteristic : Java.Lang.Object
	{
		byte[] value;
		readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
		internal BluetoothGattCharacteristic(BluetoothGattService service, UUID uuid, GattProperty properties, BluetoothGattDescriptor descriptor)
		{ Service = service; Uuid = uuid; Properties = properties; descriptors.Add(descriptor); service.Characteristics.Add(this); }
		public UUID Uuid { get; }
		public GattProperty Properties { get; }
		public BluetoothGattService Service { get; }
		public GattWriteType WriteType { get; set; } = GattWriteType.Default;
		public byte[] GetValue() => value;
		public bool SetValue(byte[] value) { this.value = value; return true; }
		public BluetoothGattDescriptor GetDescriptor(UUID uuid) => descriptors.Find(d => d.Uuid.Equals(uuid));
	}

	public class BluetoothGattDescriptor : Java.Lang.Object
	{
		byte[] value;
		internal BluetoothGattDescriptor(UUID uuid) { Uuid = uuid; }
		internal byte[] Value => value;
		public static IList<byte> EnableNotificationValue => new byte[] { 1, 0 };
		public UUID Uuid { get; }
		public bool SetValue(byte[] value) { this.value = value; return true; }
	}
}

namespace Android.Bluetooth.LE { class Marker { } }
