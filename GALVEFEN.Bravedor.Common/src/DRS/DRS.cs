/*
 * Wraps a server's mobile HTTP API as static async methods, one per endpoint. Each method joins
 * BASE_URL with one of the path templates below, fills any {0}/{1} slots with string.Format, and
 * builds headers through GetHeaders. Write calls also build a request object from one of the
 * nested classes. The method then awaits a single RestAPI GET, POST, PUT or DELETE helper and
 * returns that helper's Exceptional result as is, with no retry, caching or checking of its own.
 * The only shared state is these static strings, set when the class is first used. No call needs
 * another to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALVEFEN.Bravedor.Common.DRS
{
    /// <summary>
    /// Stateless container: the nested classes are request bodies and response shapes, and the
    /// static methods at the end use them, so nothing here needs to be created or initialised by
    /// the caller.
    /// </summary>
    public static class DRS
    {

        #region API DEFINE FIELD
        /// <summary>
        /// Header name that GetHeaders pairs with the "Bearer " value; every request in this class
        /// carries it.
        /// </summary>
        static string HEADER_AUTHORIZATION = "Authorization";

        static string BASE_URL = (Environment.GetEnvironmentVariable("BRAVEDOR_SERVER") is string s ? s + "/services" : "https://services.example") + "/api/mobile";


        /// <summary>
        /// Has no placeholder, so GetAvailableDRSByUserCountry sends only the token to tell
        /// requests apart.
        /// </summary>
        static string GET_AVAILABLE_DRS = "/drs";
        /// <summary>
        /// Filled with an int by GetDRS, e.g. drsId 12 gives "/drs/12/detail".
        /// </summary>
        static string GET_DRS_DETAIL = "/drs/{0}/detail";

        /// <summary>
        /// Shares the "/drs" prefix with the two templates above; GetAvailableDRS puts a serial
        /// number here, e.g. "ABC1" gives "/drs/ABC1".
        /// </summary>
        static string GET_DRS_SERIAL_NUMBER = "/drs/{0}";

        /// <summary>
        /// Filled with the device serial number by GetDevice. string.Format inserts values as plain
        /// text with no escaping, so a value containing "/" or "?" changes the path.
        /// </summary>
        static string GET_DEVICE = "/device/{0}";

        /// <summary>
        /// POST target with no placeholder; the serial number and id travel in a
        /// DRSPreregisterDevice body instead.
        /// </summary>
        static string PREREGISTERED_DEVICE = "/location/preregisteredDevice";

        /// <summary>
        /// PUT target; the device is identified by the body fields, not the path.
        /// </summary>
        static string SET_DEVICE_SERIAL_NUMBER = "/device";

        /// <summary>
        /// Writes go to a fixed path and carry the location in the DRSSetStock body, while the read
        /// template below puts the location UUID in the path.
        /// </summary>
        static string SET_STOCK = "/stock";
        static string GET_STOCK = "/stock/{0}";

        /// <summary>
        /// PUT target whose location travels in the DRSSetReplenishConfig body, unlike
        /// GET_REPLENISH_CONFIG, which takes it in the path.
        /// </summary>
        static string SET_REPLENISH = "/replenish";
        static string GET_REPLENISH_CONFIG = "/replenish/{0}"; 
        /// <summary>
        /// Fixed path under the same "/replenish/" prefix as the per-location template above.
        /// </summary>
        static string GET_REPLENISH_TYPE = "/replenish/replenishtype";

        /// <summary>
        /// Same path as GET_ALL_LOCATION; CreateLocation uses POST and GetAllLocation uses GET.
        /// </summary>
        static string CREATE_LOCATION = "/location";
        /// <summary>
        /// RENAME_LOCATION, DELETE_LOCATION and GET_LOCATION are the same template; only the HTTP
        /// verb (PUT, DELETE, GET) chosen by the calling method tells them apart.
        /// </summary>
        static string RENAME_LOCATION = "/location/{0}";
        static string DELETE_LOCATION = "/location/{0}";
        /// <summary>
        /// POST target; the serial number and location UUID go in the body.
        /// </summary>
        static string REGISTER_DEVICE_TO_LOCATION = "/location/device";
        /// <summary>
        /// Two slots filled in order: {0} is the location UUID and {1} the serial number, e.g. "L1"
        /// and "SN9" give "/location/L1/device/SN9".
        /// </summary>
        static string DEREGISTER_DEVICE_FROM_LOCATION = "/location/{0}/device/{1}";
        /// <summary>
        /// {1} receives an int drsId, e.g. "L1" and 7 give "/location/L1/drs/7".
        /// </summary>
        static string DEREGISTER_DRS_FROM_LOCATION = "/location/{0}/drs/{1}"; 
        static string GET_LOCATION = "/location/{0}"; // locationUUID
        static string GET_ALL_LOCATION = "/location";
        static string GET_CAPSULE_TYPE = "/location/{0}/capsuletype"; // locationUUID
        static string GET_SLOT_ENABLED_FOR_LOCATION = "/location/{0}/slotenabled";  // locationUUID
        static string GET_DEVICES_FOR_LOCATION = "/location/{0}/devices";
        /// <summary>
        /// PUT target; the location and pause flag are both sent in a DRSSetDRSPaused body.
        /// </summary>
        static string SET_DRS_PAUSED = "/location/drs";

        /// <summary>
        /// GET with the location UUID in the path; CREATE_ORDER below instead takes the location in
        /// its POST body.
        /// </summary>
        static string GET_ORDERS = "/order/{0}"; // locationUUID
        static string CREATE_ORDER = "/order";
        /// <summary>
        /// PUT target used by PutToken to send a push token.
        /// </summary>
        static string SET_PUSH_TOKEN = "/mobiledevice";

        #endregion

        #region Results

        /// <summary>
        /// Response body type for most write calls. Nothing in this class inspects code or message,
        /// so callers decide what a given code means.
        /// </summary>
        public class DRSResultMessage
        {
            public int code
            {
                get;
                set;
            }
            public string message
            {
                get;
                set;
            }
            public string internalMessage
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The members take the implicit values Android = 0 and iOS = 1, but PutToken sends 1 and
        /// 2. Casting the enum to int therefore gives the wrong number for mobileDeviceTypeId.
        /// </summary>
        public enum DRSDeviceType
        {
            Android,
            iOS
        }
        #endregion

        #region DRS

        /// <summary>
        /// Returned as a list by GetAvailableDRS and GetAvailableDRSByUserCountry, and singly by
        /// GetDRS. Its id is an int, the same kind GetDRS and DeregisterDRSFromLocation take.
        /// </summary>
        public class DRSDRSInfo
        {
            public int id
            {
                get;
                set;
            }
            public string name
            {
                get;
                set;
            }
            public string registrationUrl
            {
                get;
                set;
            }
            public string changeSettingsUrl
            {
                get;
                set;
            }
            public List<string> countries
            {
                get;
                set;
            }
            public string clientId
            {
                get;
                set;
            }
            public string registrationCallbackUrl
            {
                get;
                set;
            }
            public string changeSettingsCallbackUrl
            {
                get;
                set;
            }
            public string imageUrl
            {
                get;
                set;
            }
        }

        #endregion

        #region Device

        /// <summary>
        /// Response of GetDevice. It holds both a current drsId/locationUUID pair and separate
        /// preregistered fields, which are strings.
        /// </summary>
        public class DRSDeviceInfo
        {
            public string serialNumber
            {
                get;
                set;
            }
            public string macAddress
            {
                get;
                set;
            }
            public List<string> uuids
            {
                get;
                set;
            }
            public string drsDeviceModelId
            {
                get;
                set;
            }
            public bool registered
            {
                get;
                set;
            }
            public bool pairedWithAnotherUser
            {
                get;
                set;
            }
            /// <summary>
            /// Nullable, so callers must handle an empty value before using it as an int.
            /// </summary>
            public int? drsId
            {
                get;
                set;
            }
            public string drsName
            {
                get;
                set;
            }
            public string locationUUID
            {
                get;
                set;
            }
            public string locationName
            {
                get;
                set;
            }
            /// <summary>
            /// A string here, while drsId above is int?; compare or convert with that in mind.
            /// </summary>
            public string preregisteredDrsId
            {
                get;
                set;
            }
            public string preregisteredDrsName
            {
                get;
                set;
            }

        }

        /// <summary>
        /// PUT body for SetDeviceSerialNumber. Its MAC member is spelled macaddress, unlike
        /// macAddress in the read models; each spelling is part of its own body shape, so keep them
        /// as they stand.
        /// </summary>
        public class DRSSetDeviceSerialNumber
        {
            public string macaddress
            {
                get;
                set;
            }
            public string serialNumber
            {
                get;
                set;
            }
            /// <summary>
            /// A single uuid here, where DRSDeviceInfo and DRSDeviceForLocationInfo carry a list
            /// named uuids.
            /// </summary>
            public string uuid
            {
                get;
                set;
            }

        }

        #endregion

        #region Capsule

        /// <summary>
        /// Id/type pair reused inside stock, replenish, order, slot and device-for-location shapes,
        /// and returned as a list by GetCapsuleType.
        /// </summary>
        public class DRSCapsuleType
        {
            public int id
            {
                get;
                set;
            }
            public string type
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Used in both directions: GetStock returns a list of these and SetStock sends one.
        /// </summary>
        public class DRSCapsuleStatus
        {
            public DRSCapsuleType capsuleType
            {
                get;
                set;
            }
            public int capsuleCount
            {
                get;
                set;
            }
        }

        /// <summary>
        /// PUT body built by SetStock. The object initialiser stores the caller's list reference,
        /// so the caller's list itself is what RestAPI receives.
        /// </summary>
        public class DRSSetStock
        {
            public string locationUUID
            {
                get;
                set;
            }
            public List<DRSCapsuleStatus> capsuleStatusList
            {
                get;
                set;
            }
            /// <summary>
            /// Passed through unchanged from SetStock's argument; this class gives it no meaning of
            /// its own.
            /// </summary>
            public bool forceSet
            {
                get;
                set;
            }
        }

        #endregion

        #region Replenish

        /// <summary>
        /// PUT body built by SetReplenishConfig from plain ints. The replenish types on offer can
        /// be listed with GetReplenishType.
        /// </summary>
        public class DRSSetReplenishConfig
        {
            public string locationUUID
            {
                get;
                set;
            }
            public int capsuleTypeId
            {
                get;
                set;
            }
            public int replenishTypeId
            {
                get;
                set;
            }
            public int threshold
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Item type of the list returned by GetReplenishType.
        /// </summary>
        public class DRSReplenishType
        {
            public int id
            {
                get;
                set;
            }
            public string type
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Response of GetReplenishConfig. lastUpdate is kept as a raw string and is not parsed
        /// here, and slotToReplenish is a list of int slot numbers.
        /// </summary>
        public class DRSReplenishConfInfo
        {
            public string locationUUID
            {
                get;
                set;
            }
            public DRSCapsuleType capsuleType
            {
                get;
                set;
            }
            public DRSReplenishType replenishType
            {
                get;
                set;
            }
            public int threshold
            {
                get;
                set;
            }
            public string lastUpdate
            {
                get;
                set;
            }
            public int capsuleUsed
            {
                get;
                set;
            }
            public bool replenishRequired
            {
                get;
                set;
            }
            public List<int> slotToReplenish
            {
                get;
                set;
            }
        }

        #endregion

        #region Location

        /// <summary>
        /// Create and rename send bodies of the same shape (only name), through two separate types.
        /// </summary>
        public class DRSCreateLocation
        {
            public string name
            {
                get;
                set;
            }
        }

        public class DRSRenameLocation
        {
            public string name
            {
                get;
                set;
            }
        }

        /// <summary>
        /// POST body for PreregisteredDevice. drsId is a string here although DRSDRSInfo.id is an
        /// int, so callers convert, e.g. 12 to "12".
        /// </summary>
        public class DRSPreregisterDevice
        {
            public string serialNumber
            {
                get;
                set;
            }
            public string drsId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// POST body for RegisterDeviceToLocation.
        /// </summary>
        public class DRSRegisterDeviceToLocation
        {
            public string serialNumber
            {
                get;
                set;
            }
            public string locationUUID
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Returned by CreateLocation, RenameLocation, GetLocation, GetAllLocation and
        /// PreregisteredDevice.
        /// </summary>
        public class DRSLocationInfo
        {
            public string name
            {
                get;
                set;
            }
            public string drsName
            {
                get;
                set;
            }
            public string drsImageUrl
            {
                get;
                set;
            }
            /// <summary>
            /// Nullable, like drsPaused below, so a location can come back with no value here.
            /// </summary>
            public int? drsId
            {
                get;
                set;
            }
            /// <summary>
            /// Three states (true, false, null), unlike the plain bool that SetDRSPaused sends.
            /// </summary>
            public bool? drsPaused
            {
                get;
                set;
            }
            public string uuid
            {
                get;
                set;
            }
        }

        /// <summary>
        /// PUT body for SetDRSPaused.
        /// </summary>
        public class DRSSetDRSPaused
        {
            public string locationUUID
            {
                get;
                set;
            }
            public bool drsPaused
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Item type of GetDevicesForLocation. capsuleType is a list here, while most other shapes
        /// hold a single DRSCapsuleType, and bravedorModelTypeId is a string.
        /// </summary>
        public class DRSDeviceForLocationInfo
        {
            public string macAddress
            {
                get;
                set;
            }
            public string serialNumber
            {
                get;
                set;
            }
            public string bravedorModelTypeName
            {
                get;
                set;
            }
            public string bravedorModelTypeId
            {
                get;
                set;
            }
            public string machineName
            {
                get;
                set;
            }
            public List<DRSCapsuleType> capsuleType
            {
                get;
                set;
            }
            public List<string> uuids
            {
                get;
                set;
            }
        }

        #endregion

        #region Order


        /// <summary>
        /// Package entry nested in DRSProduct.productPackage.
        /// </summary>
        public class DRSProductPackage
        {
            public string description
            {
                get;
                set;
            }
            public int quantity
            {
                get;
                set;
            }
            public string imageUrl
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Product entry listed under both DRSOrderInfo and DRSSlotInfo.
        /// </summary>
        public class DRSProduct
        {
            public List<DRSProductPackage> productPackage
            {
                get;
                set;
            }
            public string code
            {
                get;
                set;
            }
            public bool selected
            {
                get;
                set;
            }
            public string description
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Item type of GetOrders. orderId and daysToReplenish are nullable, while slotEnabledId is
        /// always an int.
        /// </summary>
        public class DRSOrderInfo
        {
            public int? orderId
            {
                get;
                set;
            }
            public int slotEnabledId
            {
                get;
                set;
            }
            public DRSCapsuleType capsuleType
            {
                get;
                set;
            }
            public int? daysToReplenish
            {
                get;
                set;
            }
            public string status
            {
                get;
                set;
            }
            public List<DRSProduct> productDrs
            {
                get;
                set;
            }
        }

        /// <summary>
        /// POST body built by CreateOrder from a location UUID and a slot id.
        /// </summary>
        public class DRSCreateOrder
        {
            public string locationUUID
            {
                get;
                set;
            }
            public int slotEnabledId
            {
                get;
                set;
            }
        }

        #endregion

        /// <summary>
        /// PUT body built by PutToken. mobileDeviceTypeId holds the mapped 1/2 value, not the enum
        /// itself.
        /// </summary>
        public class DRSPushNotificationToken
        {
            public string token
            {
                get;
                set;
            }
            public int mobileDeviceTypeId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Item type of GetSlotEnabledForLocation, pairing a slot id with its capsule type and
        /// products.
        /// </summary>
        public class DRSSlotInfo
        {
            public int id
            {
                get;
                set;
            }
            public DRSCapsuleType capsuleType
            {
                get;
                set;
            }
            public List<DRSProduct> productDrs
            {
                get;
                set;
            }
        }

        #region api function define

        /// <summary>
        /// Builds a new header list on each call, so no header state is shared between requests.
        /// Callers turn it into an array because every RestAPI helper here takes headers as an
        /// array.
        /// </summary>
        static List<KeyValue> GetHeaders(string authorization)
        {
            List<KeyValue> keyValues = new List<KeyValue>();

            // The prefix is always added, so callers pass the bare token. A token that already
            // starts with "Bearer " would be sent with the word twice, and a null token gives just
            // "Bearer ".
            keyValues.Add(new KeyValue { Name = DRS.HEADER_AUTHORIZATION, Value = "Bearer " + authorization });
            // Added to every request, including GET and DELETE calls that send no body.
            keyValues.Add(new KeyValue { Name = "Content-Type", Value = "application/json" });

            return keyValues;
        }

        /// <summary>
        /// Despite its name, this fetches by serial number through GET_DRS_SERIAL_NUMBER and
        /// expects a list back.
        /// </summary>
        public static async Task<Exceptional<List<DRSDRSInfo>>> GetAvailableDRS(string authorization, string serialNumber)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSDRSInfo>>(DRS.BASE_URL + string.Format(DRS.GET_DRS_SERIAL_NUMBER, serialNumber), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Sends no argument but the token, to the fixed "/drs" path, and expects a list.
        /// </summary>
        public static async Task<Exceptional<List<DRSDRSInfo>>> GetAvailableDRSByUserCountry(string authorization)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSDRSInfo>>(DRS.BASE_URL + DRS.GET_AVAILABLE_DRS, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Formats the int id into the path, e.g. 5 gives BASE_URL + "/drs/5/detail", and expects a
        /// single object.
        /// </summary>
        public static async Task<Exceptional<DRSDRSInfo>> GetDRS(string authorization, int drsId)
        {
            return await RestAPI.GetRequestAsyncEx<DRSDRSInfo>(DRS.BASE_URL + string.Format(DRS.GET_DRS_DETAIL, drsId), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// GET by serial number; the result is the DRSDeviceInfo shape.
        /// </summary>
        public static async Task<Exceptional<DRSDeviceInfo>> GetDevice(string authorization, string serialNumber)
        {
            return await RestAPI.GetRequestAsyncEx<DRSDeviceInfo>(DRS.BASE_URL + string.Format(DRS.GET_DEVICE, serialNumber), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// POSTs the serial number and string drsId, and expects a location shape back, not a
        /// DRSResultMessage.
        /// </summary>
        public static async Task<Exceptional<DRSLocationInfo>> PreregisteredDevice(string authorization, string serialNumber, string drsId)
        {
            return await RestAPI.PostRequestAsyncEx<DRSLocationInfo>(DRS.BASE_URL + DRS.PREREGISTERED_DEVICE, new DRSPreregisterDevice
            {
                serialNumber = serialNumber,
                drsId = drsId
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Arguments come in the order macAddress, UUID, serialNumber, which differs from the order
        /// of the body fields, so positional callers must follow the signature.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> SetDeviceSerialNumber(string authorization, string macAddress, string UUID, string serialNumber)
        {
            return await RestAPI.PutRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.SET_DEVICE_SERIAL_NUMBER, new DRSSetDeviceSerialNumber
            {
                macaddress = macAddress,
                serialNumber = serialNumber,
                uuid = UUID
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// PUTs the stock list for a location together with the forceSet flag.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> SetStock(string authorization, string locationUUID, List<DRSCapsuleStatus> capsuleStatusList, bool forceSet)
        {
            return await RestAPI.PutRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.SET_STOCK, new DRSSetStock
            {
                locationUUID = locationUUID,
                capsuleStatusList = capsuleStatusList,
                forceSet = forceSet
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Returns the capsule counts for one location, in the same shape SetStock sends.
        /// </summary>
        public static async Task<Exceptional<List<DRSCapsuleStatus>>> GetStock(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSCapsuleStatus>>(DRS.BASE_URL + string.Format(DRS.GET_STOCK, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// All three ints go into the body unchecked, so a zero or negative threshold is sent as
        /// given.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> SetReplenishConfig(string authorization, string locationUUID, int capsuleTypeId, int replenishTypeId, int threshold)
        {
            return await RestAPI.PutRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.SET_REPLENISH, new DRSSetReplenishConfig
            {
                locationUUID = locationUUID,
                capsuleTypeId = capsuleTypeId,
                replenishTypeId = replenishTypeId,
                threshold = threshold
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Returns one replenish configuration object for the location, not a list.
        /// </summary>
        public static async Task<Exceptional<DRSReplenishConfInfo>> GetReplenishConfig(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<DRSReplenishConfInfo>(DRS.BASE_URL + string.Format(DRS.GET_REPLENISH_CONFIG, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Fixed-path GET that lists the replenish types.
        /// </summary>
        public static async Task<Exceptional<List<DRSReplenishType>>> GetReplenishType(string authorization)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSReplenishType>>(DRS.BASE_URL + DRS.GET_REPLENISH_TYPE, GetHeaders(authorization).ToArray());
        }


        /// <summary>
        /// POSTs only the name; the returned DRSLocationInfo is where its uuid comes back.
        /// </summary>
        public static async Task<Exceptional<DRSLocationInfo>> CreateLocation(string authorization, string locationName)
        {
            return await RestAPI.PostRequestAsyncEx<DRSLocationInfo>(DRS.BASE_URL + DRS.CREATE_LOCATION, new DRSCreateLocation
            {
                name = locationName
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// PUT to the location's own path with the new name in the body; the updated location shape
        /// is returned.
        /// </summary>
        public static async Task<Exceptional<DRSLocationInfo>> RenameLocation(string authorization, string locationUUID, string locationName)
        {
            return await RestAPI.PutRequestAsyncEx<DRSLocationInfo>(DRS.BASE_URL + string.Format(DRS.RENAME_LOCATION, locationUUID), new DRSRenameLocation
            {
                name = locationName
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// DELETE on the same path template used by GetLocation and RenameLocation.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> DeleteLocation(string authorization, string locationUUID)
        {
            return await RestAPI.DeleteRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + string.Format(DRS.DELETE_LOCATION, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// The parameter order is locationUUID then serialNumber, the reverse of
        /// DeregisterDeviceFromLocation's path slots.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> RegisterDeviceToLocation(string authorization, string locationUUID, string serialNumber)
        {
            return await RestAPI.PostRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.REGISTER_DEVICE_TO_LOCATION, new DRSRegisterDeviceToLocation
            {
                serialNumber = serialNumber,
                locationUUID = locationUUID
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Both values go into the path in the order location, then serial number.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> DeregisterDeviceFromLocation(string authorization, string locationUUID, string serialNumber)
        {
            return await RestAPI.DeleteRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + string.Format(DRS.DEREGISTER_DEVICE_FROM_LOCATION, locationUUID, serialNumber), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// The int drsId is formatted into the second path slot.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> DeregisterDRSFromLocation(string authorization, string locationUUID, int drsId)
        {
            return await RestAPI.DeleteRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + string.Format(DRS.DEREGISTER_DRS_FROM_LOCATION, locationUUID, drsId), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// GET on the same path that RenameLocation and DeleteLocation write to.
        /// </summary>
        public static async Task<Exceptional<DRSLocationInfo>> GetLocation(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<DRSLocationInfo>(DRS.BASE_URL + string.Format(DRS.GET_LOCATION, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// GET on the same path that CreateLocation posts to.
        /// </summary>
        public static async Task<Exceptional<List<DRSLocationInfo>>> GetAllLocation(string authorization)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSLocationInfo>>(DRS.BASE_URL + DRS.GET_ALL_LOCATION, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Lists the capsule types for one location.
        /// </summary>
        public static async Task<Exceptional<List<DRSCapsuleType>>> GetCapsuleType(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSCapsuleType>>(DRS.BASE_URL + string.Format(DRS.GET_CAPSULE_TYPE, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Lists slot entries, each with its products, for one location.
        /// </summary>
        public static async Task<Exceptional<List<DRSSlotInfo>>> GetSlotEnabledForLocation(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSSlotInfo>>(DRS.BASE_URL + string.Format(DRS.GET_SLOT_ENABLED_FOR_LOCATION, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Lists the devices attached to one location.
        /// </summary>
        public static async Task<Exceptional<List<DRSDeviceForLocationInfo>>> GetDevicesForLocation(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSDeviceForLocationInfo>>(DRS.BASE_URL + string.Format(DRS.GET_DEVICES_FOR_LOCATION, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// The plain bool becomes drsPaused in the body, so this call cannot send the null state
        /// that DRSLocationInfo.drsPaused can hold.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> SetDRSPaused(string authorization, string locationUUID, bool paused)
        {
            return await RestAPI.PutRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.SET_DRS_PAUSED, new DRSSetDRSPaused
            {
                locationUUID = locationUUID,
                drsPaused = paused
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Returns all orders for one location; the location UUID goes in the path.
        /// </summary>
        public static async Task<Exceptional<List<DRSOrderInfo>>> GetOrders(string authorization, string locationUUID)
        {
            return await RestAPI.GetRequestAsyncEx<List<DRSOrderInfo>>(DRS.BASE_URL + string.Format(DRS.GET_ORDERS, locationUUID), GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// POSTs a location and slot id pair and returns only a DRSResultMessage, not the created
        /// order.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> CreateOrder(string authorization, string locationUUID, int slotEnabledId)
        {
            return await RestAPI.PostRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.CREATE_ORDER, new DRSCreateOrder
            {
                locationUUID = locationUUID,
                slotEnabledId = slotEnabledId
            }, GetHeaders(authorization).ToArray());
        }

        /// <summary>
        /// Android is sent as 1 and every other value as 2; iOS therefore also gives 2, and so
        /// would an out-of-range value cast to the enum.
        /// </summary>
        public static async Task<Exceptional<DRSResultMessage>> PutToken(string authorization, string token, DRSDeviceType mobileDeviceTypeId)
        {
            return await RestAPI.PutRequestAsyncEx<DRSResultMessage>(DRS.BASE_URL + DRS.SET_PUSH_TOKEN, new DRSPushNotificationToken
            {
                token = token,
                mobileDeviceTypeId = mobileDeviceTypeId == DRSDeviceType.Android ? 1 : 2
            }, GetHeaders(authorization).ToArray());
        }

        #endregion

    }
}
