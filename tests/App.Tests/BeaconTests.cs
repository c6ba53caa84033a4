// The boot broadcast starts the beacon service; a beacon in its region is ranged and its
// capsule count published to the broker once (a repeated or lower count is filtered).
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using Newtonsoft.Json.Linq;
using Xunit;

namespace App.Tests
{
    public class BeaconTests
    {
        [Fact]
        public async Task BootStartsTheService_ARangedBeaconIsPublishedOnce()
        {
            var got = new ConcurrentQueue<(string Topic, string Body)>();
            using var sub = new MqttClientFactory().CreateMqttClient();
            sub.ApplicationMessageReceivedAsync += e => { got.Enqueue((e.ApplicationMessage.Topic, e.ApplicationMessage.ConvertPayloadToString())); return Task.CompletedTask; };
            await sub.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", AppHost.MqttPort).Build());
            await sub.SubscribeAsync("/replenish/#");

            // Sent before the splash screen starts the service (after two seconds): only the boot broadcast can have started it.
            const string beacon = "beacon 87349A86-02BA-4C1D-BB9F-93D9BC0C06D1 0x0203 ";
            var output = AppHost.Run(AppHost.NewData(), "boot", beacon + "5 AA:BB:CC:DD:EE:FF", "wait 1", beacon + "5 AA:BB:CC:DD:EE:FF", beacon + "4 AA:BB:CC:DD:EE:FF", "wait 1");
            Thread.Sleep(500);

            Assert.Contains("service started com.bravedor.tallato.BeaconManagerService", output);
            var (topic, body) = Assert.Single(got);
            Assert.StartsWith("/replenish/2/", topic);
            var m = JObject.Parse(body);
            Assert.Equal(("AA:BB:CC:DD:EE:FF", 2, 3, 5), ((string)m["MacAddress"], (int)m["MachineType"], (int)m["CapsuleType"], (int)m["CapsuleCount"]));
        }
    }
}
