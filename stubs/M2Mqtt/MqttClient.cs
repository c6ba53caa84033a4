// Stand-in for M2Mqtt (uPLibrary.Networking.M2Mqtt) MqttClient, MqttMsgBase and MqttMsgPublishedEventArgs,
// over the MQTTnet package; compiled into the app beside the M2Mqtt files it vendors.
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
	public abstract class MqttMsgBase { public const byte QOS_LEVEL_AT_LEAST_ONCE = 0x01; }

	public class MqttMsgPublishedEventArgs : EventArgs
	{
		public MqttMsgPublishedEventArgs(ushort messageId, bool isPublished) { MessageId = messageId; IsPublished = isPublished; }
		public ushort MessageId { get; }
		public bool IsPublished { get; }
	}
}

namespace uPLibrary.Networking.M2Mqtt
{
	public class MqttClient
	{
		readonly IMqttClient client = new MqttClientFactory().CreateMqttClient();
		readonly string host; readonly int port; readonly bool secure;
		readonly RemoteCertificateValidationCallback validate;
		int lastId;
		public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol,
			RemoteCertificateValidationCallback userCertificateValidationCallback, LocalCertificateSelectionCallback userCertificateSelectionCallback)
		{ host = brokerHostName; port = brokerPort; this.secure = secure; validate = userCertificateValidationCallback; }

		public delegate void MqttMsgPublishedEventHandler(object sender, MqttMsgPublishedEventArgs e);
		public event MqttMsgPublishedEventHandler MqttMsgPublished;
		public bool IsConnected => client.IsConnected;

		/// <summary>Connects (TLS when secure) and returns the broker's CONNACK return code (0 = accepted).</summary>
		public byte Connect(string clientId, string username, string password, bool cleanSession, ushort keepAlivePeriod)
		{
			var options = new MqttClientOptionsBuilder().WithTcpServer(host, port).WithClientId(clientId).WithCredentials(username, password)
				.WithCleanSession(cleanSession).WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriod)).WithProtocolVersion(MQTTnet.Formatter.MqttProtocolVersion.V311)
				.WithTlsOptions(o => o.UseTls(secure).WithCertificateValidationHandler(e => validate == null ? e.SslPolicyErrors == SslPolicyErrors.None : validate(this, e.Certificate, e.Chain, e.SslPolicyErrors)))
				.Build();
			return Task.Run(() => client.ConnectAsync(options)).GetAwaiter().GetResult().ResultCode switch
			{
				MqttClientConnectResultCode.Success => 0,
				MqttClientConnectResultCode.UnsupportedProtocolVersion => 1,
				MqttClientConnectResultCode.ClientIdentifierNotValid => 2,
				MqttClientConnectResultCode.ServerUnavailable => 3,
				MqttClientConnectResultCode.BadUserNameOrPassword => 4,
				_ => 5
			};
		}

		/// <summary>Sends the message and returns its id; MqttMsgPublished tells when the broker has acknowledged it (or failed to).</summary>
		public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
		{
			var id = (ushort)((Interlocked.Increment(ref lastId) - 1) % 65535 + 1);
			var msg = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(message).WithQualityOfServiceLevel((MqttQualityOfServiceLevel)qosLevel).WithRetainFlag(retain).Build();
			Task.Run(() => client.PublishAsync(msg)).ContinueWith(t => MqttMsgPublished?.Invoke(this, new MqttMsgPublishedEventArgs(id, t.IsCompletedSuccessfully && t.Result.IsSuccess)));
			return id;
		}
	}
}
