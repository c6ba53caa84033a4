using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    /// <summary>
    /// Indexes of the machine parameters read and written through ReadParameterAsync and
    /// WriteParameterAsync: Pnn is parameter number nn.
    /// </summary>
    public static class ProtocolParameter
    {
        public const int P50 = 50;
        public const int P63 = 63;
        public const int P64 = 64;
        public const int P65 = 65;
        public const int P66 = 66;
        public const int P67 = 67;
        public const int P68 = 68;
        public const int P69 = 69;
        public const int P70 = 70;
        public const int P200 = 200;
        public const int P201 = 201;
        public const int P202 = 202;
        public const int P203 = 203;
        public const int P204 = 204;
        public const int P210 = 210;
        public const int P211 = 211;
        public const int P212 = 212;
        public const int P213 = 213;
    }
}
