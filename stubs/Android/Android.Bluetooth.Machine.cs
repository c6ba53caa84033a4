// Stand-in for the coffee machine: the Bluetooth LE device in range while the adapter is on. It is
// named and addressed by BRAVEDOR_MACHINE_NAME ("Y5 Bravedor") and BRAVEDOR_MACHINE_ADDRESS
// (C0:FF:EE:00:15:01), offers the MLDP service with its data characteristic, and answers each
// command frame written there (0x0A, length, payload, checksum) with a notification (0xA0, length,
// payload, checksum) from its own state: working mode and step over time (off, warming up, ready,
// drinks, descaling, rinse) and its parameters (counters, firmware, and the serial number of
// BRAVEDOR_MACHINE_SERIAL, "BRV-Y5-000000042", in parameters 210-213).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Java.Util;

namespace Android.Bluetooth
{
	static class Machine
	{
		static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable("BRAVEDOR_MACHINE_" + name) is string s && s != "" ? s : fallback;
		internal static readonly BluetoothDevice Device = new BluetoothDevice(Setting("NAME", "Y5 Bravedor"), Setting("ADDRESS", "C0:FF:EE:00:15:01"));
		static readonly UUID service = UUID.FromString("00035b03-58e6-07dd-021a-08123a000300");
		static readonly UUID data = UUID.FromString("00035b03-58e6-07dd-021a-08123a000301");
		static readonly UUID clientConfig = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");
		static readonly object gate = new object();
		static readonly List<BluetoothAdapter.ILeScanCallback> scans = new List<BluetoothAdapter.ILeScanCallback>();
		static readonly List<BluetoothGatt> gatts = new List<BluetoothGatt>();
		static readonly uint[] parameters = new uint[300];
		// The working mode and internal step now, the timed (mode, step, ms) still to come, and what
		// the machine does once it reaches the last of them.
		static byte mode, step, dispensing;
		static readonly Queue<(byte Mode, byte Step, int Ms)> plan = new Queue<(byte, byte, int)>();
		static DateTime stepEnd;
		static Action done;

		static Machine()
		{
			var serial = Setting("SERIAL", "BRV-Y5-000000042").PadRight(16, '\0');
			for (int i = 0; i < 4; i++)
				parameters[213 - i] = (uint)serial[4 * i] << 24 | (uint)serial[4 * i + 1] << 16 | (uint)serial[4 * i + 2] << 8 | serial[4 * i + 3];
			parameters[200] = 1; parameters[201] = 12; parameters[202] = 5; parameters[203] = 20; parameters[204] = 3;
			parameters[62] = 55;
		}

		static void Later(int ms, Action a) => Task.Delay(ms).ContinueWith(_ => a());

		internal static bool Scan(UUID[] uuids, BluetoothAdapter.ILeScanCallback callback)
		{
			lock (gate) scans.Add(callback);
			if (uuids != null && !uuids.Contains(service)) return true;
			Task.Run(async () =>
			{
				// It advertises about once a second while the scan runs and the adapter is on.
				while (true)
				{
					await Task.Delay(300);
					lock (gate) if (!scans.Contains(callback)) return;
					if (BluetoothAdapter.DefaultAdapter.IsEnabled) callback.OnLeScan(Device, -55, new byte[0]);
					await Task.Delay(700);
				}
			});
			return true;
		}

		internal static void StopScan(BluetoothAdapter.ILeScanCallback callback) { lock (gate) scans.Remove(callback); }

		internal static void OutOfRange()
		{
			List<BluetoothGatt> dropped;
			lock (gate) { dropped = gatts.Where(g => g.Connected).ToList(); gatts.Clear(); }
			foreach (var g in dropped)
			{
				g.Connected = false;
				if (!g.Closed) Later(0, () => g.Callback.OnConnectionStateChange(g, GattStatus.Failure, ProfileState.Disconnected));
			}
		}

		internal static bool Connect(BluetoothGatt gatt)
		{
			if (!BluetoothAdapter.DefaultAdapter.IsEnabled) return false;
			Later(200, () =>
			{
				if (gatt.Closed || !BluetoothAdapter.DefaultAdapter.IsEnabled) return;
				lock (gate) if (!gatts.Contains(gatt)) gatts.Add(gatt);
				gatt.Connected = true;
				gatt.Callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Connected);
			});
			return true;
		}

		internal static void Disconnect(BluetoothGatt gatt)
		{
			lock (gate) gatts.Remove(gatt);
			gatt.Connected = false;
			Later(50, () => { if (!gatt.Closed) gatt.Callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Disconnected); });
		}

		internal static bool DiscoverServices(BluetoothGatt gatt)
		{
			if (!gatt.Connected) return false;
			Later(100, () =>
			{
				if (gatt.Services.Count == 0)
				{
					var s = new BluetoothGattService(service);
					new BluetoothGattCharacteristic(s, data, GattProperty.Read | GattProperty.Write | GattProperty.WriteNoResponse | GattProperty.Notify | GattProperty.Indicate, new BluetoothGattDescriptor(clientConfig));
					gatt.Services.Add(s);
				}
				if (!gatt.Closed) gatt.Callback.OnServicesDiscovered(gatt, GattStatus.Success);
			});
			return true;
		}

		internal static bool WriteDescriptor(BluetoothGatt gatt, BluetoothGattDescriptor descriptor)
		{
			if (!gatt.Connected) return false;
			Later(20, () => { if (!gatt.Closed) gatt.Callback.OnDescriptorWrite(gatt, descriptor, GattStatus.Success); });
			return true;
		}

		internal static bool Write(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
		{
			if (!gatt.Connected) return false;
			var frame = characteristic.GetValue()?.ToArray();
			Later(20, () =>
			{
				if (gatt.Closed) return;
				gatt.Callback.OnCharacteristicWrite(gatt, characteristic, GattStatus.Success);
				var reply = Answer(frame);
				// Notifications go out once the app has enabled them: locally and in the client configuration.
				if (reply == null || !gatt.Connected || !gatt.Notifying || characteristic.GetDescriptor(clientConfig).Value?.FirstOrDefault() != 1) return;
				characteristic.SetValue(reply);
				gatt.Callback.OnCharacteristicChanged(gatt, characteristic);
			});
			return true;
		}

		static byte Checksum(IEnumerable<byte> bytes) => (byte)(bytes.Aggregate(0, (x, b) => x ^ b) ^ 0x55);

		static byte[] Reply(params byte[] payload)
		{
			var f = new List<byte> { 0xA0, (byte)(payload.Length + 2) };
			f.AddRange(payload);
			f.Add(Checksum(f));
			return f.ToArray();
		}

		/// <summary>The reply to one command frame, or null for a frame it drops or a command it doesn't answer (0x75).</summary>
		static byte[] Answer(byte[] f)
		{
			if (f == null || f.Length < 4 || f[0] != 0x0A || f[1] != f.Length - 1 || f[f.Length - 1] != Checksum(f.Take(f.Length - 1))) return null;
			var p = f.Skip(2).Take(f.Length - 3).ToArray();
			lock (gate)
			{
				Advance();
				int index = p.Length >= 3 ? p[1] << 8 | p[2] : 0;
				switch (p[0])
				{
					case 0x70: return Reply(0x70, 0x55);
					case 0x60:
						{
							bool on = mode != 0, warming = mode == 1;
							byte coffee = (byte)(!on ? 20 : warming ? 40 + 20 * step : 92), steam = (byte)(!on ? 20 : warming ? 50 + 25 * step : 125);
							// Inputs: milk spout in, 50 Hz mains; functional bits: coffee and steam ready once warm.
							return Reply(0x60, 0x06, 0x00, coffee, steam, (byte)(on && !warming ? 0x03 : 0x00), 0, 0, 0, (byte)(warming ? 100 : 0), (byte)(warming ? 100 : 0), mode, step);
						}
					case 0x61: return Reply(0x61, dispensing, (byte)(parameters[14] >= parameters[62] ? 0x20 : 0x00));
					case 0x95:
						{
							var v = index < parameters.Length ? parameters[index] : 0;
							return Reply(0x95, p[1], p[2], (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
						}
					case 0x90:
						if (p.Length < 7 || index >= parameters.Length) return Reply(0x90, p.ElementAtOrDefault(1), p.ElementAtOrDefault(2), 1);
						parameters[index] = (uint)(p[3] << 24 | p[4] << 16 | p[5] << 8 | p[6]);
						return Reply(0x90, p[1], p[2], 0);
					case 0x75:
						if (p.Length == 8) Command(p[1], p[2] << 8 | p[3], p[4] << 8 | p[5]);
						return null;
				}
				return null;
			}
		}

		/// <summary>Moves mode and step on along the plan, as far as the time now.</summary>
		static void Advance()
		{
			var now = DateTime.UtcNow;
			while (plan.Count > 0 && now >= stepEnd)
			{
				var s = plan.Dequeue();
				mode = s.Mode; step = s.Step; stepEnd = stepEnd.AddMilliseconds(s.Ms);
				if (plan.Count == 0) { done?.Invoke(); done = null; }
			}
		}

		static void Run(Action whenDone, params (byte, byte, int)[] steps)
		{
			plan.Clear();
			foreach (var s in steps) plan.Enqueue(s);
			stepEnd = DateTime.UtcNow;
			done = whenDone;
			Advance();
		}

		// A drink's pour lasts 10 ms for each unit of its quantity (the app sends ten units a level step).
		static (byte, byte, int)[] Coffee(int qty) => new (byte, byte, int)[] { (3, 1, 1000), (3, 2, 500), (3, 3, qty * 10), (3, 4, 1000) };
		static (byte, byte, int)[] Milk(int qty) => new (byte, byte, int)[] { (7, 0, 500), (7, 2, qty * 10), (7, 3, 1000) };
		static readonly (byte, byte, int) ready = (3, 0, 0);

		/// <summary>Command 0x75: sub-code, then the first and second quantity (coffee and milk, or water).</summary>
		static void Command(byte code, int first, int second)
		{
			bool isReady = mode == 3 && step == 0 && plan.Count == 0;
			switch (code)
			{
				case 0x00:
					if (dispensing != 0) Run(() => dispensing = 0, (3, 4, 500), ready);
					break;
				case 0x07:
					if (mode == 0) Run(null, (1, 0, 1500), (1, 1, 1500), (1, 2, 1500), ready);
					break;
				case 0x08:
					dispensing = 0;
					Run(null, (0, 0, 0));
					break;
				case 0x09:
					if (mode == 4 && plan.Count == 0)
						Run(null, (5, 0, 1000), (5, 2, 2000), (5, 3, 1000), (5, 5, 1000), ready);
					else if (isReady)
						Run(() => { parameters[14] = 0; parameters[15]++; }, (4, 0, 1000), (4, 2, 2000), (4, 3, 1000), (4, 5, 0));
					break;
				case >= 0x01 and <= 0x06 when isReady:
					// Sub-codes 1-6: espresso, lungo, cappuccino, latte macchiato, hot water, hot milk.
					var steps = code switch
					{
						1 or 2 => Coffee(first),
						3 => Coffee(first).Concat(Milk(second)),
						4 => Milk(second).Concat(Coffee(first)),
						5 => new (byte, byte, int)[] { (8, 0, 500), (8, 2, second * 10), (8, 3, 1000) },
						_ => Milk(second),
					};
					dispensing = new byte[] { 0, 1, 2, 5, 6, 3, 4 }[code];
					if (code <= 4) parameters[0]++;
					if (code >= 3) parameters[new[] { 0, 0, 0, 5, 6, 8, 7 }[code]]++;
					parameters[14]++;
					parameters[20] += (uint)first; parameters[22] += (uint)first * 30;
					parameters[11] += (uint)second; parameters[13] += (uint)second * 30;
					Run(() => dispensing = 0, steps.Append(ready).ToArray());
					break;
			}
		}
	}
}
