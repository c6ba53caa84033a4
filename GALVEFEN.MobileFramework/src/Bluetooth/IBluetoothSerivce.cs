/*
 * Contracts for Bluetooth Low Energy access. An adapter reports discovered devices and
 * signal-strength updates through events. A device creates a connection, and the connection
 * connects, disconnects, and returns services by UUID.
 */
namespace GALVEFEN.MobileFramework.Bluetooth
{
    using Services;
    using System.Threading.Tasks;

    public delegate void BleCharacteristichChangedEventHandler(object sender, BleCharacteristichChangedEventArgs e);
    public delegate void BleDeviceDiscoveredEventHandler(object sender, BleDeviceDiscoveredEventArgs e);
    public delegate void BleDeviceRSSIUpdateEventHandler(object sender, BleDeviceRSSIUpdateEventArgs e); 

    /// <summary>
    /// A characteristic is identified by UUID and raises Changed; it is the handle that
    /// IBleConnection.ReadAsync and WriteAsync take.
    /// </summary>
    public interface IBleCharacteristic
    {
        string Uuid { get; }

        event BleCharacteristichChangedEventHandler Changed;
    }

    public interface IBleService
    {
        string Uuid { get; }

        IBleCharacteristic GetCharacteristic(string uuid);
    }

    public interface IBleDevice
    {
        string Name { get; }
        string Address { get; }

        IBleConnection CreateConnection();
    }

    /// <summary>
    /// Services come from GetService and characteristics from IBleService.GetCharacteristic. Data
    /// is read and written as raw byte arrays.
    /// </summary>
    public interface IBleConnection
    {
        Task ConnectAsync();

        Task DisconnectAsync();

        Task WriteAsync(IBleCharacteristic characteristic ,byte[] data);

        Task<byte[]> ReadAsync(IBleCharacteristic characteristic);

        IBleService GetService(string uuid);

        void Close();

        bool IsConnected();
    }

    /// <summary>
    /// The adapter receives its ILogService through Init. Discovery and the RSSI feed are started
    /// and stopped separately, and each has its own status flag.
    /// </summary>
    public interface IBleAdapter
    {
        bool IsAvailable { get; }

        bool IsEnabled { get; }

        bool IsDiscovering { get; }

        bool IsRSSIFeeding { get; }

        event BleDeviceDiscoveredEventHandler DeviceDiscovered;

        event BleDeviceRSSIUpdateEventHandler DeviceRSSIUpdated;
        
        void Init(ILogService logger);

        Task OpenAsync();
        
        Task CloseAsync();
        
        void StartDiscover();
        
        void StopDiscover();
        
        void StartRSSIFeed();
        
        void StopRSSIFeed();

    }
}
