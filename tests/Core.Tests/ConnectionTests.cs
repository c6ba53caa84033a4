using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Bluetooth;
using Xunit;

namespace Core.Tests
{
    public class ConnectionTests
    {
        /// <summary>A machine on the profile's one service/characteristic; it answers each write with the chunks Reply gives.</summary>
        class Device : IBleDevice, IBleConnection, IBleService, IBleCharacteristic
        {
            public List<byte[]> Written = new List<byte[]>();
            public Func<byte[], byte[][]> Reply = w => new byte[0][];
            public string Name { get { return "machine"; } }
            public string Address { get { return "00:11:22:33:44:55"; } }
            public string Uuid { get { return ""; } }
            public event BleCharacteristichChangedEventHandler Changed;
            public IBleConnection CreateConnection() { return this; }
            public Task ConnectAsync() { return Task.CompletedTask; }
            public Task DisconnectAsync() { return Task.CompletedTask; }
            public IBleService GetService(string uuid) { return uuid == "00035b03-58e6-07dd-021a-08123a000300" ? this : null; }
            public IBleCharacteristic GetCharacteristic(string uuid) { return uuid == "00035b03-58e6-07dd-021a-08123a000301" ? this : null; }
            public Task<byte[]> ReadAsync(IBleCharacteristic c) { throw new NotSupportedException(); }
            public void Close() { }
            public bool IsConnected() { return true; }
            public Task WriteAsync(IBleCharacteristic c, byte[] data)
            {
                Assert.Same(this, c);
                Written.Add(data);
                foreach (var chunk in Reply(data))
                    Changed(this, new BleCharacteristichChangedEventArgs { Data = chunk });
                return Task.CompletedTask;
            }
        }

        /// <summary>A reply frame: 0xA0, length of what follows, payload, xor checksum ^ 0x55.</summary>
        static byte[] Reply(params byte[] payload)
        {
            var f = new byte[] { 0xA0, (byte)(payload.Length + 2) }.Concat(payload).ToList();
            f.Add((byte)(f.Aggregate(0, (x, b) => x ^ b) ^ 0x55));
            return f.ToArray();
        }

        static async Task<CoffeeMachineConnection> Connect(Device dev)
        {
            var c = (CoffeeMachineConnection)new GALVEFEN.Bravedor.CoffeeMachine.Core.CoffeeMachine(dev, null).CreateConnection();
            await c.ConnectAsync();
            return c;
        }

        [Fact]
        public async Task ReadParameter_SendsFrameWithChecksum_DecodesChunkedReply()
        {
            var dev = new Device();
            var c = await Connect(dev);
            await c.SendCommandAsync(0x60);
            Assert.Equal(new byte[] { 0x0A, 0x03, 0x60, 0x3C }, dev.Written[0]);

            var reply = Reply(0x95, 0x01, 0x23, 0x12, 0x34, 0x56, 0x78);
            dev.Reply = w => new[] { reply.Take(4).ToArray(), reply.Skip(4).ToArray() };
            Assert.Equal(0x12345678u, await c.ReadParameterAsync(0x0123));
            Assert.Equal(new byte[] { 0x0A, 0x05, 0x95, 0x01, 0x23, 0xED }, dev.Written[1]);
        }

        [Fact]
        public async Task WriteParameter_SendsBigEndianValue_NonZeroStatusThrows()
        {
            var dev = new Device();
            var c = await Connect(dev);
            byte status = 0;
            dev.Reply = w => new[] { Reply(0x90, 0x01, 0x02, status) };
            await c.WriteParameterAsync(0x0102, 0x0A0B0C0D);
            Assert.Equal(new byte[] { 0x0A, 0x09, 0x90, 0x01, 0x02, 0x0A, 0x0B, 0x0C, 0x0D, 0xC5 }, dev.Written[0]);
            status = 3;
            var ex = await Assert.ThrowsAsync<Exception>(() => c.WriteParameterAsync(0x0102, 1));
            Assert.Contains("Error 3", ex.Message);
        }

        [Fact]
        public async Task IncompleteOrForeignReply_TimesOut()
        {
            var dev = new Device();
            var c = await Connect(dev);
            var partial = Reply(0x95, 0x00, 0x01, 0, 0, 0, 9);
            dev.Reply = w => new[] { partial.Take(6).ToArray() };
            await Assert.ThrowsAsync<NoResponseException>(() => c.ReadParameterAsync(1));
            partial[0] = 0xA1;
            dev.Reply = w => new[] { partial };
            await c.SendCommandAsync(0x95, 0x00, 0x01);
            await Assert.ThrowsAsync<NoResponseException>(() => c.ReceiveResponseAsync(5));
        }

        [Fact]
        public async Task StatusReply_DecodedFromFixedOffsets()
        {
            var dev = new Device();
            var c = await Connect(dev);
            dev.Reply = w => new[] { Reply(0x60, 0x01, 0x2C, 92, 120, 0, 0, 0, 0, 0, 0, 3, 0x21) };
            var s = await c.SendRequestDataZeroAsync();
            Assert.Equal(new byte[] { 0x0A, 0x03, 0x60, 0x3C }, dev.Written[0]);
            Assert.Equal((DigitalInputStates)300, s.StatoIngressiDigitali);
            Assert.Equal(92, s.TemperaturaCaffe);
            Assert.Equal(120, s.TemperaturaVapore);
            Assert.Equal(WorkingMode.ModoErogazioneCaffe, s.ModoFunzionamento);
        }
    }
}
