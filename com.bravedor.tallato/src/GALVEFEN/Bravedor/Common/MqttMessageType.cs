/*
 * Holds one capsule-consumption reading that MqttService serializes to JSON and publishes, plus
 * the identity comparisons it uses to filter repeats.
 */
using Newtonsoft.Json;
using System;

namespace GALVEFEN.Bravedor.Common
{
    public class MqttMessageType
    {
        /// <summary>
        /// Left out of the JSON payload; MqttService sets it when the broker acknowledges the
        /// message.
        /// </summary>
        [JsonIgnore]
        public bool IsPublished { get; set; } = false;
        /// <summary>
        /// Fixed when the object is built, in UTC, so K writes Z after the milliseconds.
        /// </summary>
        public string TimeStamp { get; set; } = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffK");
        public string MacAddress { get; set; } = "";
        public string UUID { get; set; } = "";
        public byte MachineType { get; set; } = 0;
        public byte CapsuleType { get; set; } = 0;
        public int CapsuleCount { get; set; } = 0;

        /// <summary>
        /// Matches on every field except CapsuleCount and TimeStamp; a null argument yields false.
        /// </summary>
        public bool RelatedToSameConsumption(MqttMessageType m)
        {
            if (m == null)
                return false;

            return (this.MacAddress == m.MacAddress) &&
                   (this.UUID == m.UUID) &&
                   (this.MachineType == m.MachineType) &&
                   (this.CapsuleType == m.CapsuleType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            MqttMessageType m = obj as MqttMessageType;
            if (!this.RelatedToSameConsumption(m))
                return false;

            return (this.CapsuleCount == m.CapsuleCount);
        }
        public override int GetHashCode()
        {
            return (MacAddress.GetHashCode() * UUID.GetHashCode() * MachineType.GetHashCode() * CapsuleType.GetHashCode() * CapsuleCount.GetHashCode());
        }
    }
}
