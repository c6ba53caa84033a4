/*
 * Plain data holder for one feed entry: its type, an image given by URL or raw bytes, and text
 * fields including recipe machine data.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class StreamItem
    {
        public StreamItemType Type { get; set; }
        public string ImageURL { get; set; }
        public byte[] ImageData { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Instructions { get; set; }
        public string Ingradients { get; set; }
        public string MachineData { get; set; }
    }
}
