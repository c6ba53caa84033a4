/*
 * Drives a coffee machine over a BLE connection. ConnectAsync finds one service and one
 * characteristic by fixed UUIDs and subscribes to their change notifications; after that, commands
 * are written to that characteristic. SendCommandAsync wraps each outgoing command in a frame with
 * a 0x0A start byte, a length byte and an XOR checksum, and the brewing, power, parameter and
 * pairing methods only build payload bytes for it. Incoming notification bytes are appended to a
 * shared buffer under a lock. ReceiveResponseAsync polls that buffer until it holds a complete
 * frame. Every send clears the buffer first, so a reply must be awaited before the next command
 * goes out.
 */
using System;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.Bluetooth;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
	public class CoffeeMachineConnection : ICoffeeMachineConnection
	{
		const string serviceUuid = "00035b03-58e6-07dd-021a-08123a000300";
		const string characteristicUuid = "00035b03-58e6-07dd-021a-08123a000301";

		IBleConnection bleConnection = null;
		IBleService service = null;
		IBleCharacteristic characteristic = null;

		/// <summary>
		/// Collects the notification bytes of the reply to the last command. Each change allocates
		/// a new array under locker rather than resizing the old one.
		/// </summary>
		byte []response;

		ILogService logger = null;

		object locker = new object();

		public CoffeeMachineConnection(IBleConnection bleConnection, ILogService logger)
		{
			this.bleConnection = bleConnection;
			this.logger = logger;
			// Starts empty so that the length checks in WaitForResponse and the copy in
			// HandleCharacteristicChanged never see null.
			this.response = new byte [0];
		}

		/// <summary>
		/// Must complete before any send, because it sets the characteristic that the writes
		/// target. Throws if the service or the characteristic is not found.
		/// </summary>
		public async Task ConnectAsync()
		{
			Log ("Connecting...");
			await this.bleConnection.ConnectAsync();

			Log ("Checking profile...");
			this.service = bleConnection.GetService(serviceUuid);
			if(this.service == null)
				throw new Exception("Profile service not found");
			
			characteristic = service.GetCharacteristic(characteristicUuid);
			if(characteristic == null)
				throw new Exception("Profile characteristic not found");
			
			// Without this subscription no bytes reach response, and every ReceiveResponseAsync
			// call runs out of retries.
			characteristic.Changed += HandleCharacteristicChanged;
		}

		public async Task DisconnectAsync()
		{
			if(bleConnection != null)
			{
				await bleConnection.DisconnectAsync();
				// Once this is null, later sends do nothing and IsAlive returns false; a second
				// call to this method does nothing either.
				bleConnection = null;
			}
		}

		/// <summary>
		/// Writes data exactly as given, with no framing or checksum, after clearing the reply
		/// buffer.
		/// </summary>
		public async Task SendRawDataAsync(params byte [] data)
		{
			lock (locker) 
			{
				response = new byte [0];
			}

			string buffer = "buffer ";
			foreach (var b in data) {
				buffer += string.Format("0x{0:X2} ", b);
			}

			Log ("SendCommandAsync: " + buffer);

			if(bleConnection != null)
			{
				await bleConnection.WriteAsync(characteristic, data);
			}
		}

		/// <summary>
		/// Builds the frame [0x0A, length, payload..., checksum], where length is the frame size
		/// minus one and the checksum covers every byte before it. Example: payload {0x60} gives
		/// 0x0A 0x03 0x60 0x3C, since 0x0A^0x03^0x60 = 0x69 and 0x69^0x55 = 0x3C.
		/// </summary>
		public async Task SendCommandAsync(params byte [] data)
		{
			lock (locker) 
			{
				// Clearing before the write stops leftover bytes of an earlier reply from being
				// taken as the answer to this command.
				response = new byte [0];
			}

			var buffer = new byte [data.Length + 3];
			buffer [0] = 0x0A;
			// Holds data.Length + 2. The byte cast wraps this value for payloads longer than 253
			// bytes.
			buffer [1] = (byte) (buffer.Length - 1);
			Array.Copy (data, 0, buffer, 2, data.Length);
			buffer [buffer.Length - 1] = CalculateChecksum (buffer, 0, buffer.Length - 1);

			string stringbuffer = "buffer ";
			foreach (var b in buffer) {
				stringbuffer += string.Format("0x{0:X2} ", b);
			}

			Log ("SendCommandAsync: " + stringbuffer);

			if(bleConnection != null)
			{
				await bleConnection.WriteAsync(characteristic, buffer);
			}
		}

		void ResetResponseBuffer()
		{
			lock (locker) 
			{
				response = new byte [0];
			}
		}

		/// <summary>
		/// Runs the blocking poll on a pool thread. With the default 100 retries it waits roughly
		/// one second (100 × 10 ms) before throwing NoResponseException. The returned array is the
		/// whole frame, including its start byte.
		/// </summary>
		public async Task<byte []> ReceiveResponseAsync(int retryCount = 100)
		{
			Log ("Waiting for response...");
			var ok = false;
			await Task.Run (() => ok = WaitForResponse(retryCount));

			if(!ok)
				throw new NoResponseException("Response NOT received");

			Log ("Response received");
			return response;
		}

		public async Task SendWakeUpAsync()
		{
			Log ("Awake the machine...");
			await SendCommandAsync(112);
		}

		public async Task SendRequestConnectionAsync()
		{
			Log("Connecting machine...");
			await SendCommandAsync(112);
			await ReceiveResponseAsync();
		}

		/// <summary>
		/// The field offsets assume the 16-byte status frame. Two-byte fields are big-endian words
		/// at bytes 3–4 and 9–10; the other fields are single bytes.
		/// </summary>
		public async Task<MachineStatusAndMeasures> SendRequestDataZeroAsync()
		{
			Log("Requesting status...");
			await SendCommandAsync(0x60);
			var response = await ReceiveResponseAsync();

			if (response.Length != 16 && response[1] != 0x60)
				throw new Exception("Invalid response");

			return new MachineStatusAndMeasures
			{
				StatoIngressiDigitali = (DigitalInputStates)GetWord(response[3], response[4]),
				TemperaturaCaffe = response[5],
				TemperaturaVapore = response[6],
				BitmapFunzionali = (FunctionalBits)response[7],
				StatoUsciteDigitali = (DigitalOutputStates)GetWord(response[9], response[10]),
				PotenzaResistenzaCadaiaCaffe = response[11],
				PotenzaResistenzaCadaiaVapore = response[12],
				ModoFunzionamento = (WorkingMode)response[13],
				StatoFunzionamentoInterno = response[14]
			};
		}

		/// <summary>
		/// Maps reply byte 3 to the dispensing type and byte 4 to the alarm flags.
		/// </summary>
		public async Task<MachineStatusAndAlarms> SendRequestDataUnoAsync()
		{
			Log("Requesting alarms");
			await SendCommandAsync(0x61);
			var response = await ReceiveResponseAsync();

			if (response.Length != 6 && response[1] != 0x61)
				throw new Exception("Invalid response");

			return new MachineStatusAndAlarms
			{
				TipoErogazione = (DispensingType)response[3],
				Allarmi = (Alarms)response[4]
			};
		}

		/// <summary>
		/// The power, brew, stop and cleaning commands share opcode 0x75, followed by a sub-command
		/// byte and six argument bytes. None of them waits for a reply.
		/// </summary>
		public async Task TurnOn()
		{
			Log ("Turning on...");
			await SendCommandAsync(0x75, 0x07, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);
		}

		public async Task TurnOff()
		{
			Log ("Turning off...");
			await SendCommandAsync(0x75, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);
		}

		/// <summary>
		/// Sends each quantity as two big-endian bytes, keeping only its low 16 bits. For example,
		/// CoffeeQty 300 (0x012C) gives msb 0x01 and lsb 0x2C. Temperature is cast to a single
		/// byte.
		/// </summary>
		public async Task Espresso(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Espresso...");

			byte coffeeqty_msb = (byte) ((brewParameters.CoffeeQty >> 8) & 0xFF);

			byte coffeeqty_lsb = (byte) ((brewParameters.CoffeeQty) & 0xFF);

			byte milkqty_msb = 0x00;

			byte milkqty_lsb = 0x00;

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75, 0x01, coffeeqty_msb, coffeeqty_lsb, milkqty_msb, milkqty_lsb, temperature, flags);
		}

		public async Task EspressoLungo(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Espresso Lungo...");

			byte coffeeqty_msb = (byte) ((brewParameters.CoffeeQty >> 8) & 0xFF);

			byte coffeeqty_lsb = (byte) ((brewParameters.CoffeeQty) & 0xFF);
		
			byte milkqty_msb = 0x00;

			byte milkqty_lsb = 0x00;

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75, 0x02, coffeeqty_msb, coffeeqty_lsb, milkqty_msb, milkqty_lsb, temperature, flags);
		}

		public async Task HotMilk(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Hot Milk...");
			byte coffeeqty_msb = 0x00;

			byte coffeeqty_lsb = 0x00;

			byte milkqty_msb = (byte) ((brewParameters.MilkQty >> 8) & 0xFF);

			byte milkqty_lsb = (byte) ((brewParameters.MilkQty) & 0xFF);

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75, 0x06, coffeeqty_msb, coffeeqty_lsb, milkqty_msb, milkqty_lsb, flags, temperature);
		}

		/// <summary>
		/// Places the water quantity in the same two bytes that the milk commands use for milk.
		/// </summary>
		public async Task HotWater(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Hot Water...");
			byte coffeeqty_msb = 0x00;

			byte coffeeqty_lsb = 0x00;

			byte water_msb = (byte) ((brewParameters.WaterQty >> 8) & 0xFF);

			byte water_lsb = (byte) ((brewParameters.WaterQty) & 0xFF);

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75,0x05, coffeeqty_msb, coffeeqty_lsb, water_msb, water_lsb, flags,temperature);
		}

		public async Task Cappuccino(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Cappuccino...");
			byte coffeeqty_msb = (byte) ((brewParameters.CoffeeQty >> 8) & 0xFF);

			byte coffeeqty_lsb = (byte) ((brewParameters.CoffeeQty) & 0xFF);

			byte milkqty_msb = (byte) ((brewParameters.MilkQty >> 8) & 0xFF);

			byte milkqty_lsb = (byte) ((brewParameters.MilkQty) & 0xFF);

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75, 0x03, coffeeqty_msb, coffeeqty_lsb, milkqty_msb, milkqty_lsb,temperature, flags);
		}

		public async Task LatteMacchiato(CoffeeMachineBrewParams brewParameters)
		{
			Log ("Brewing Latte Macchiato...");

			byte coffeeqty_msb = (byte) ((brewParameters.CoffeeQty >> 8) & 0xFF);

			byte coffeeqty_lsb = (byte) ((brewParameters.CoffeeQty) & 0xFF);

			byte milkqty_msb = (byte) ((brewParameters.MilkQty >> 8) & 0xFF);

			byte milkqty_lsb = (byte) ((brewParameters.MilkQty) & 0xFF);

			byte temperature = (byte) (brewParameters.Temperature);

			byte flags = 0x00;

			await SendCommandAsync(0x75,0x04, coffeeqty_msb, coffeeqty_lsb, milkqty_msb, milkqty_lsb, temperature, flags);
		}

		public async Task Descaling()
		{
			Log ("Descaling...");
			await SendCommandAsync(0x75,0x09,0x00,0x00,0x00,0x00,0x00,0x00);
		}

		public async Task Rinse()
		{
			Log ("Starging Rinse...");
			await SendCommandAsync(0x75, 0x09, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);
		}

		/// <summary>
		/// Performs the same exchange as SendRequestDataUnoAsync but discards the reply. It still
		/// throws if no reply arrives.
		/// </summary>
		public async Task SendRichiestaDati1()
		{
			Log ("Requesting alarms...");
			await SendCommandAsync (0x61);
			var response = await ReceiveResponseAsync ();
		}

		/// <summary>
		/// Sends the index as two big-endian bytes, so only its low 16 bits count. Reads the value
		/// big-endian from reply bytes 5–8; for example, 00 00 01 F4 there gives 500. A reply
		/// shorter than nine bytes ends in an IndexOutOfRangeException.
		/// </summary>
		public async Task<uint> ReadParameterAsync(int index)
		{
			Log ("Reading parameter {0}", index.ToString());
			byte idx_msb = (byte)(index >> 8);
			byte idx_lsb = (byte)(index & 0xFF);

			await SendCommandAsync(0x95, idx_msb, idx_lsb);
			var response = await ReceiveResponseAsync();

			var parameter = ((uint)response[5] << 24) | ((uint)response[6] << 16) | ((uint)response[7] << 8) | (response[8]);

			return parameter;
		}

		/// <summary>
		/// Sends opcode 0x90 followed by the index and the 32-bit value, both big-endian; for
		/// example, value 0x0A0B0C0D goes out as 0A 0B 0C 0D. A nonzero reply byte 5 is reported as
		/// an error code in the thrown exception.
		/// </summary>
		public async Task WriteParameterAsync(int index, UInt32 value)
		{
			Log ("Writing parameter {0}={1}'", index.ToString(), value.ToString());

			byte idx_msb = (byte)(index >> 8);
			byte idx_lsb = (byte)(index & 0xFF);

			byte prm_msb = (byte)(value >> 24);
			byte prm_msb2 = (byte)((value >> 16) & 0xFF);
			byte prm_lsb = (byte)((value >> 8) & 0xFF);
			byte prm_lsb2 = (byte)(value & 0xFF);

			await SendCommandAsync(0x90, idx_msb, idx_lsb, prm_msb, prm_msb2, prm_lsb, prm_lsb2);
			var response = await ReceiveResponseAsync();

			if (response[5] != 0)
				throw new Exception(string.Format("Error {0} writing parameter {1} with value {2}",response[5],index, value));
		}

		public async Task StopAsync()
		{
			Log ("Stopping machine brew...");
			await SendCommandAsync(0x75, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00);
		}

		public bool IsAlive()
		{
			if (bleConnection == null)
				return false;

			return bleConnection.IsConnected ();
		}

		/// <summary>
		/// Appends each notification by copying the old buffer and the new bytes into a fresh array
		/// under locker, so WaitForResponse never reads a partly built buffer. Notifications longer
		/// than one byte are logged but still appended.
		/// </summary>
		void HandleCharacteristicChanged (object sender, BleCharacteristichChangedEventArgs e)
		{
			if (e.Data.Length > 1) {
				Log ("HandleCharacteristicChanged: too much bytes received!!!");
			}

			lock (locker) 
			{
				byte[] newResponse = new byte[response.Length + e.Data.Length];

				Array.Copy (response, newResponse, response.Length);
				Array.Copy (e.Data, 0, newResponse, response.Length, e.Data.Length);

				response = newResponse;
			}
		}

		/// <summary>
		/// Polls up to retryCount times for a buffer that starts with 0xA0 and whose second byte
		/// equals its length minus one; for example, A0 03 60 xx matches at length 4. Extra
		/// trailing bytes make the length test fail. Nothing ever sets the event, so WaitOne(10)
		/// acts as a 10 ms pause between polls.
		/// </summary>
		bool WaitForResponse(int retryCount = 100)
		{
			using (var waitEvt = new AutoResetEvent(false))
			{
				var ok = false;
				var start = Environment.TickCount;
				for (var i = 0; i < retryCount; i++)
				{
					lock (locker) 
					{
						if ((response.Length >= 3) )
						{
							if ((response [0] == 0xA0) && (response [1] == response.Length - 1))
							{
								string buffer = "recvbuffer ";
								foreach (var b in response) {
									buffer += string.Format("0x{0:X2} ", b);
								}

								Log ("WaitForResponse: " + buffer);

								ok = true;
								break;
							}
						}
					}
					if (ok)
						break;
					waitEvt.WaitOne (10);
				}
				return ok;
			}
		}

		/// <summary>
		/// Combines two bytes big-endian; GetWord(0x12, 0x34) returns 0x1234.
		/// </summary>
		int GetWord (byte msb, byte lsb)
		{
			return ((msb) << 8) | (lsb);
		}

		void Log (string format, params string[] args)
		{
			if (this.logger != null)
				this.logger.Trace (format, args);
		}
		/// <summary>
		/// XORs buffer[start] through buffer[end - 1], since end is exclusive, and then XORs 0x55.
		/// An empty range therefore yields 0x55.
		/// </summary>
		byte CalculateChecksum(byte[] buffer, int start, int end)
		{
			byte checksum = 0;
			for (int i = start; i < end; i++)
			{
				checksum ^= buffer[i];
			}
			checksum ^= 0x55;
			return checksum;
		}


		/// <summary>
		/// Connects, then sends opcode 0x70 with sub-command 0x00 and six address bytes. It loops
		/// until reply byte 3 is 0x55 (returns true) or 0xFF (returns false), or until the token is
		/// cancelled or the timeout elapses. A status of 0x00 or any receive error resends the
		/// request. A reply whose byte 2 is not 0x70, or an unknown status, just waits again
		/// without resending.
		/// </summary>
		public async Task<bool> CheckAuthorizeConnectionAsync(CancellationToken token, TimeSpan timeout, string macAddress)
		{
			var response = false;

			await ConnectAsync();

			// Parses each colon-separated part as hex. Fewer than six parts makes the macBytes
			// indexing below throw.
			var macBytes = macAddress.Split(':').Select(s => byte.Parse(s.ToLower(), System.Globalization.NumberStyles.HexNumber)).ToArray();

			await SendCommandAsync(0x70, 0x00, macBytes[0], macBytes[1], macBytes[2], macBytes[3], macBytes[4], macBytes[5]);

			var start = DateTime.Now;

			byte[] response2 = null;

			do
			{
				bool error = false;
				try
				{
					// Fifty retries give about half a second per wait. The timeout and the token
					// are checked only between waits.
					response2 = await ReceiveResponseAsync(50);
					if(response2[2] == 0x70)
					{
						string strBuff = "";
						foreach (var b in response2) {
							strBuff += string.Format("0x{0:X2} ", b);
						}
						
						if(response2[3] == 0x00)
						{
							Log ("CheckAuthorizeConnectionAsync: busy  - retry (i.e. wait) " + strBuff);
							error = true;
						}
						else if(response2[3] == 0x55)
						{
							Log ("CheckAuthorizeConnectionAsync: ok " + strBuff);
							response = true;
							break;
						}
						else if(response2[3] == 0xFF)
						{
							Log ("CheckAuthorizeConnectionAsync: ko " + strBuff);
							break;
						}

					}
					else
					{
						Log ("CheckAuthorizeConnectionAsync: invalid respose code message code is wrong");
					}

				}catch(Exception ex)
				{
					Log ("CheckAuthorizeConnectionAsync: error receiving response " + ex.Message);
					error = true;
				}

				// continue jumps to the loop condition and skips the resend, so the timeout and
				// cancellation are still checked.
				if(!error)
					continue;
				
				await SendCommandAsync(0x70, 0x00, macBytes[0], macBytes[1], macBytes[2], macBytes[3], macBytes[4], macBytes[5]);

			}while(!response && !token.IsCancellationRequested && DateTime.Now - start < timeout);

			return response;
		}

		/// <summary>
		/// Performs the same handshake as CheckAuthorizeConnectionAsync, with sub-command 0x01 in
		/// place of 0x00. The status bytes and retry rules are identical.
		/// </summary>
		public async Task<bool> PairAsync(CancellationToken token, TimeSpan timeout, string macAddress)
		{
			var response = false;

			await ConnectAsync();

			var macBytes = macAddress.Split(':').Select(s => byte.Parse(s.ToLower(), System.Globalization.NumberStyles.HexNumber)).ToArray();

			await SendCommandAsync(0x70, 0x01, macBytes[0], macBytes[1], macBytes[2], macBytes[3], macBytes[4], macBytes[5]);

			var start = DateTime.Now;

			byte[] response2 = null;

			do
			{
				bool error = false;
				try
				{
					response2 = await ReceiveResponseAsync(50);
					if(response2[2] == 0x70)
					{
						string strBuff = "";
						foreach (var b in response2) {
							strBuff += string.Format("0x{0:X2} ", b);
						}

						if(response2[3] == 0x00)
						{
							Log ("PairAsync: busy  - retry (i.e. wait) " + strBuff);
							error = true;
						}
						else if(response2[3] == 0x55)
						{
							Log ("PairAsync: ok " + strBuff);
							response = true;
							break;
						}
						else if(response2[3] == 0xFF)
						{
							Log ("PairAsync: ko " + strBuff);
							break;
						}

					}
					else
					{
						Log ("PairAsync: invalid respose code message code is wrong");
					}

				}catch(Exception ex)
				{
					Log ("PairAsync: error receiving response " + ex.Message);
					error = true;
				}

				if(!error)
					continue;

				await SendCommandAsync(0x70, 0x01, macBytes[0], macBytes[1], macBytes[2], macBytes[3], macBytes[4], macBytes[5]);

			}while(!response && !token.IsCancellationRequested && DateTime.Now - start < timeout);

			return response;
		}
	}
}
