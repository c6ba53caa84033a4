/*
 * Wraps a discovered Bluetooth LE device as a coffee machine. It reports the device's name and
 * address and creates connections that share this machine's logger. The event args type carries
 * one discovered machine to event handlers.
 */
using System;
using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.Bluetooth;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class CoffeeMachineDiscoveredEventArgs : EventArgs
    {
        public ICoffeeMachine CoffeeMachine;
    }
    public class CoffeeMachine : ICoffeeMachine
    {
        public string Name{get{return device.Name;}}
        public string Address{get{return device.Address;}}
        public CoffeeMachine(IBleDevice device,ILogService logger)
        {
            this.device = device;
            this.logger = logger;
        }

        IBleDevice device;
        ILogService logger;

        public ICoffeeMachineConnection CreateConnection()
        {
            // Each call asks the device for a new connection and wraps it. This class keeps no
            // reference to the connection.
            return new CoffeeMachineConnection(device.CreateConnection(),logger);
        }
    }
}
