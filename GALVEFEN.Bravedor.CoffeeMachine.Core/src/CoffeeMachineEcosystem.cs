/*
 * Turns devices found by a BLE adapter into coffee machine objects, raised through the
 * CoffeeMachineDiscovered event, and passes the adapter's RSSI updates to a callback the caller
 * supplies. OpenAsync opens the adapter before discovery. CloseAsync stops discovery and detaches
 * the handler before it closes the adapter. Each StartDiscover raises a simulator machine
 * synchronously, before any real device is reported.
 */
using System;
using System.Threading.Tasks;
using GALVEFEN.MobileFramework.Bluetooth;
using GALVEFEN.MobileFramework.Services;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CoffeeMachineEcosystem : ICoffeeMachineEcosystem
    {
        private IBleAdapter bleAdapter;
        private ILogService logger;

        public CoffeeMachineEcosystem(IBleAdapter bleAdapter, ILogService logger)
        {
            this.bleAdapter = bleAdapter;
            this.logger = logger;
        }

        public event CoffeeMachineDiscoveredEventHandler CoffeeMachineDiscovered;

        public async Task OpenAsync()
        {
            await bleAdapter.OpenAsync();
        }

        public async Task CloseAsync()
        {
            StopDiscover();
            await bleAdapter.CloseAsync();
        }

        public void StartDiscover()
        {
            // Detaching before attaching keeps a single subscription when StartDiscover is called
            // more than once; removing a delegate that was never attached has no effect.
            DetachHandlers();
            AttachHandlers();

            // Raised before the adapter starts scanning, so only listeners already subscribed get
            // the simulator entry.
            AddSimulatorMachine();

            bleAdapter.StartDiscover();
        }

        public void StopDiscover()
        {
            DetachHandlers();
            bleAdapter.StopDiscover();
        }


        /// <summary>
        /// Keeps the wrapper lambda so that the same delegate instance can be removed later; a
        /// newly built lambda would not match it.
        /// </summary>
        GALVEFEN.MobileFramework.Bluetooth.BleDeviceRSSIUpdateEventHandler HandleDeviceRSSIUpdated;

        public void StartFeedRSSI(Action<IBleDevice, int> DeviceRSSIHandler)
        {
            // While a feed is running, another call does nothing and its callback is never used.
            if (!IsRSSIFeeding && bleAdapter != null)
            {
                bleAdapter.DeviceRSSIUpdated -= HandleDeviceRSSIUpdated;

                HandleDeviceRSSIUpdated = (sender, args) => { DeviceRSSIHandler(args.Device, args.RSSI); };
                bleAdapter.DeviceRSSIUpdated += HandleDeviceRSSIUpdated;

                bleAdapter.StartRSSIFeed();
            }
        }

        public void StopFeedRSSI()
        {
            if (IsRSSIFeeding && bleAdapter != null)
            {
                bleAdapter.DeviceRSSIUpdated -= HandleDeviceRSSIUpdated;
                bleAdapter.StopRSSIFeed();
            }
        }

        /// <summary>
        /// Both must be true: the adapter exists on the device and is switched on.
        /// </summary>
        public bool IsAvailable => bleAdapter.IsAvailable && bleAdapter.IsEnabled;

        public bool IsDiscovering => bleAdapter.IsDiscovering;

        public bool IsRSSIFeeding => bleAdapter.IsRSSIFeeding;

        private void AttachHandlers()
        {
            if (bleAdapter != null)
            {
                bleAdapter.DeviceDiscovered += HandleDeviceDiscovered;
            }
        }

        private void DetachHandlers()
        {
            if (bleAdapter != null)
            {
                bleAdapter.DeviceDiscovered -= HandleDeviceDiscovered;
            }
        }

        private void HandleDeviceDiscovered(object sender, BleDeviceDiscoveredEventArgs e)
        {
            OnCoffeeMachineDiscovered(e.Device);
        }

        public void AddSimulatorMachine()
        {
            CoffeeMachineDiscovered?.Invoke(this, new CoffeeMachineDiscoveredEventArgs { CoffeeMachine = new CoffeeMachineSimulator("Simulator", "00:00:00:00:00:00") });
        }

        protected virtual void OnCoffeeMachineDiscovered(IBleDevice device)
        {
            // Every discovery report creates a new CoffeeMachine, so a device that is reported
            // twice yields two separate objects.
            CoffeeMachineDiscovered?.Invoke(this, new CoffeeMachineDiscoveredEventArgs { CoffeeMachine = new CoffeeMachine(device, logger) });
        }
    }
}
