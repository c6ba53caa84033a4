namespace GALVEFEN.Bravedor.Common.DRS {
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// Extended class for operation in DRSPushNotification
    /// </summary>
    public static class DRSPushNotificationExtension {
        /// <summary>
        /// custom extensor method from server raw push payload
        /// </summary>
        /// <param name="payload">raw push notification payload</param>
        /// <returns>parsed <c>DRSPushNotificationPayload</c></returns>
        public static DRSPushNotificationPayload ParsePushNotificationPayload(string payload) {
            // Null, empty or whitespace-only payloads return null without calling the JSON parser.
            if (string.IsNullOrWhiteSpace(payload)) {
                return null;
            }
            // Any parse failure, such as malformed JSON or a value that cannot convert to a
            // property type, yields null just like an empty payload, so callers must handle null
            // rather than catch exceptions.
            DRSPushNotificationPayload pushPayload = null;
            try {
                pushPayload = JsonConvert.DeserializeObject<DRSPushNotificationPayload>(payload);
            } catch (Exception) {
                // if parse JSON failed, no effort to get payload from raw text
                pushPayload = null;
            }
            // Null means no usable payload; a non-null result may still have properties missing
            // from the JSON left at their defaults.
            return pushPayload;
        }
    }

    /// <summary>
    /// Class thats represents parsed push notification payload
    /// </summary>
    public class DRSPushNotificationPayload {
        /// <summary>
        /// Gets or sets the notification type.
        /// </summary>
        /// <value>The notification type.</value>
        public string NotificationType {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the type of the capsule.
        /// </summary>
        /// <value>The type of the capsule.</value>
        public DRS.DRSCapsuleType CapsuleType {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the name of the location.
        /// </summary>
        /// <value>The name of the location.</value>
        public string LocationName {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the location U.U.I.D.
        /// </summary>
        /// <value>The location U.U.I.D.</value>
        public string LocationUUID {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the order identifier.
        /// </summary>
        /// <value>The order identifier.</value>
        public int OrderID {
            // Binds by property name; a missing order id leaves the default 0, so 0 cannot tell an
            // absent id from a real one.
            get;
            set;
        }
    }
}
