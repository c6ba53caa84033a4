/*
 * Publishes consumption readings to an MQTT broker through one shared M2Mqtt client, dropping
 * readings that would repeat or undercut what was already sent. MqttClientPublish first checks the
 * reading against lastMqttMsgs, then makes sure the client exists (MqttClientInit) and is
 * connected (MqttClientConnect), and only then sends it at QoS 1. The broker's acknowledgement
 * arrives later through the MqttMsgPublished event, whose handler marks the stored reading as
 * published. lastMqttMsgs is keyed by the message id Publish returns and holds at most one reading
 * per consumption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

using GALVEFEN.MobileFramework;
using GALVEFEN.MobileFramework.Services;

using System.IO;
using System.Text;

using Newtonsoft.Json;

using Android.OS;
using Android.Provider;
using Android.App;

namespace GALVEFEN.Bravedor.Common
{
    public class MqttService 
    {
        #region Member Variables

        // MqttService Singleton Instance
        private static volatile MqttService instance;
        /// <summary>
        /// Lock object that guards only the creation of instance.
        /// </summary>
        private static object syncRoot = new Object();

        // Services 
        private readonly IAssetManagerService assetService;
        private readonly ILogService logService;

        // MqttClient
        private MqttClient client; 

        // Last published Messages
        private Dictionary<int, MqttMessageType> lastMqttMsgs;

        // MQTT client certificate
        X509Certificate clientCert;
        X509Certificate caCert;

        #endregion

        #region Singleton Pattern

        /// <summary>
        /// The volatile field lets callers skip the lock once the instance exists. The second null
        /// test inside the lock stops two threads that both saw null from each building a service.
        /// </summary>
        public static MqttService Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new MqttService();
                    }
                }

                return instance;
            }
        } 
        #endregion

        #region Public/Private Properties

        public string ClientId { get; }
        private bool IsMqttClientInitialized { get { return this.client != null; } }
        /// <summary>
        /// Reads client without a null test, so callers must check IsMqttClientInitialized first,
        /// as MqttClientConnect and MqttClientPublish do.
        /// </summary>
        private bool IsMqttClientConnected { get { return this.client.IsConnected; } }

        #endregion

        private MqttService()
        {
            // Initializing services
            this.assetService = ServiceManager.GetService<IAssetManagerService>();
            this.logService = ServiceManager.GetService<ILogService>();

            // Identifies the device as the build serial and the Android ID joined by a hyphen;
            // MqttClientConnect sends it as the MQTT client id.
            this.ClientId = Build.Serial + "-" + Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
            
            this.logService?.Trace("[MqttService - MqttService()] ClientId: " + this.ClientId);

            // Initializing Mqtt
            this.MqttClientInit();
        }

        /// <summary>
        /// Builds the client once and returns whether it exists afterwards. If construction throws,
        /// client stays null, so the next MqttClientPublish call retries initialization.
        /// </summary>
        private bool MqttClientInit()
        {
            // if not already initialized
            if (!this.IsMqttClientInitialized)
            {
                // Handed to the client for TLS handshakes and bound to the private callbacks
                // below.
                var MqttUserCertificateValidationCallback = new RemoteCertificateValidationCallback(userCertificateValidationCallback);
                var MqttUserCertificateSelectionCallback = new LocalCertificateSelectionCallback(userCertificateSelectionCallback);

                try
                {
                    using (var certFile = this.assetService.AssetFileFromName("mqtt_client.crt"))
                    {
                        byte[] data;
                        using (MemoryStream ms = new MemoryStream())
                        {
                            certFile.CopyTo(ms);
                            data = ms.ToArray();
                        }
                    }
                }
                catch (Exception)
                {
                    //ignore...
                }
                clientCert = null;
                this.caCert = null;

                try
                {
                    this.logService?.Trace("[MqttService - MqttClientInit()] Initializing...");

                    // Recreated on every pass through initialization, which only runs while client
                    // is null, so each pass starts from an empty history.
                    this.lastMqttMsgs = new Dictionary<int, MqttMessageType>();

                    // When BRAVEDOR_MQTT is set it must read host:port. A value without a colon,
                    // or with a non-numeric port, throws inside this try and leaves the client
                    // uninitialized.
                    var mqttBroker = Environment.GetEnvironmentVariable("BRAVEDOR_MQTT");
                    // The third argument turns TLS on only when the variable is unset, so the
                    // default broker is reached over TLS 1.2 and an overridden one without TLS.
                    this.client = new MqttClient(
                        mqttBroker != null ? mqttBroker.Split(':')[0] : "ingestion.example",
                        mqttBroker != null ? int.Parse(mqttBroker.Split(':')[1]) : 8883,
                        mqttBroker == null,
                        this.caCert, this.clientCert,
                        MqttSslProtocols.TLSv1_2,
                        MqttUserCertificateValidationCallback,
                        MqttUserCertificateSelectionCallback);

                    // register to message published received
                    this.client.MqttMsgPublished += userMqttMsgPublishedReceivedCallback;

                    return true;
                }
                catch (Exception ex)
                {
                    this.logService?.Trace("[MqttService - MqttClientInit()] Exception: " + ex);

                    return false;
                }
            }

            // else
            this.logService?.Trace("[MqttService - MqttClientInit()] Already Initialized");
            return true;
        }

        /// <summary>
        /// Returns true when the client is connected on exit, either already or through a fresh
        /// CONNACK with return code 0. A non-zero code, an exception or a missing client all yield
        /// false.
        /// </summary>
        private bool MqttClientConnect()
        {
            // if mqtt client is initialized
            if (this.IsMqttClientInitialized)
            {
                // if the mqtt client is not yet connected => try to connect it
                if (!this.IsMqttClientConnected)
                {
                    try
                    {
                        this.logService?.Trace("[MqttService - MqttClientConnect()] Connecting...");

                        // Clean session is true, so the broker keeps no session state for this
                        // ClientId across connections; 5 is the keep-alive period in seconds.
                        byte returnCode = this.client.Connect(
                            this.ClientId,
                            "<mqtt-username>",
                            "<mqtt-password>",
                            true,
                            5);

                        // to handle connect error returnCode
                        if (returnCode != 0)
                        {
                            this.logService?.Trace("[MqttService - MqttClientConnect()] CONNACK-returnCode: " + returnCode);

                            return false;
                        }

                        return true;
                    }
                    catch (Exception e)
                    {
                        this.logService?.Trace("[MqttService - MqttClientConnect()] Exception: " + e);

                        return false;
                    }
                } // else
                this.logService?.Trace("[MqttService - MqttClientConnect()] Already Connected");
                return true;
            }//else
            this.logService?.Trace("[MqttService - MqttClientConnect()] Not Initialized");
            return false;
        }

        #region Client Callbacks

        /// <summary>
        /// Accepts the broker certificate only when the platform checks report no policy errors.
        /// </summary>
        private bool userCertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;

        }

        /// <summary>
        /// Offers clientCert when it is set; returning null sends no client certificate.
        /// </summary>
        private X509Certificate userCertificateSelectionCallback(
            object sender,
            string targetHost,
            X509CertificateCollection localCertificates,
            X509Certificate remoteCertificate,
            string[] acceptableIssuers)
        {

            if (this.clientCert != null)
                return this.clientCert;


            return null;

        }

        #endregion

        /// <summary>
        /// Returns true once the client has accepted the message for sending; the broker's
        /// acknowledgement is reported later through userMqttMsgPublishedReceivedCallback, not
        /// through this value.
        /// </summary>
        public bool MqttClientPublish(string topic, MqttMessageType msgToPublish)
        {
            // if topic or message is not present => ignore request
            if (string.IsNullOrEmpty(topic) || msgToPublish == null)
            {
                this.logService?.Trace("[MqttService - MqttClientPublish()] Ignored due to error - Topic: " + topic + " - Message: " + JsonConvert.SerializeObject(msgToPublish));
                return false;
            }

            // get the last published message info to check/filter duplicated by CapsuleCount and IsPublished
            var entry = this.lastMqttMsgs.FirstOrDefault(item => item.Value.RelatedToSameConsumption(msgToPublish));
            // With no match, FirstOrDefault yields a default pair with Key 0 and a null Value, so
            // the dedupe branch is skipped. Example with a stored count of 5: a new count of 4 is
            // skipped; 5 is skipped if the stored reading was acknowledged and resent otherwise; 6
            // goes straight to publishing.
            if ((entry.Value != null) && (entry.Value.CapsuleCount >= msgToPublish.CapsuleCount))
            {

                // if CapsuleCount is lower than the last => skip
                if (entry.Value.CapsuleCount > msgToPublish.CapsuleCount)
                {
                    this.logService?.Trace("[MqttService - MqttClientPublish()] Skipped due to CapsuleCount lower than the last published (acknowledged or not) - Message: " + JsonConvert.SerializeObject(msgToPublish));
                    return false;
                }

                // if is the same (duplicated) and already published => skip
                if (entry.Value.IsPublished)
                {
                    this.logService?.Trace("[MqttService - MqttClientPublish()] Skipped due to duplicated of last published (acknowledged) - Message: " + JsonConvert.SerializeObject(msgToPublish));
                    return false;
                }
            }
          
            // if mqtt client is not already initialized and it not initializes => return ko
            if (!this.IsMqttClientInitialized && !this.MqttClientInit())
                return false;

            // if mqtt client is not already connected and it not connects => return ko
            if (!this.IsMqttClientConnected && !this.MqttClientConnect())
                return false;
            
            // serialize the message into a JSON string
            var jsonMessage = JsonConvert.SerializeObject(msgToPublish);
            try
            {
                this.logService?.Trace("[MqttService - MqttClientPublish()] Publishing...");

                // At QoS 1 the broker answers with an acknowledgement for the returned id; retain
                // is off. Encoding.ASCII turns any non-ASCII character in the JSON into '?'.
                var messageID = this.client.Publish(topic, Encoding.ASCII.GetBytes(jsonMessage), MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE, false);
                this.logService?.Trace($"[MqttService - MqttClientPublish()] Topic: {topic} - MessageId: {messageID} - Message: {JsonConvert.SerializeObject(msgToPublish)}");

                // Drops the older reading for this consumption so lastMqttMsgs keeps one entry per
                // consumption; Key 0 marks the case where none was found.
                if (entry.Key != 0) // the last message info removal is required
                {
                    this.logService?.Trace($"[MqttService - MqttClientPublish()] Removing the last message info - MessageId: {entry.Key} - Message: {JsonConvert.SerializeObject(entry.Value)}");
                    this.lastMqttMsgs.Remove(entry.Key);
                }

                // Stored as the caller's own instance with IsPublished still as given until the
                // callback reports the acknowledgement for messageID.
                this.lastMqttMsgs.Add(messageID, msgToPublish);
            }
            catch (Exception ex)
            {
                this.logService?.Trace("[MqttService - MqttClientPublish()] Exception: " + ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs when the client reports a delivery outcome for ev.MessageId; ids whose reading was
        /// already replaced by a newer one are no longer stored and are ignored.
        /// </summary>
        private void userMqttMsgPublishedReceivedCallback(object sender, MqttMsgPublishedEventArgs ev)
        {
            this.logService?.Trace($"[MqttService - userMqttMsgPublishedReceivedCallback()] MessageId: {ev.MessageId} - IsPublished: {ev.IsPublished}");

            MqttMessageType lastMessage;
            // Updates the stored object in place, the same instance passed to MqttClientPublish,
            // so a later reading with the same count is filtered once this is true.
            if (this.lastMqttMsgs.TryGetValue(ev.MessageId, out lastMessage)) // already stored                
                lastMessage.IsPublished = ev.IsPublished;
        }
    }
}
