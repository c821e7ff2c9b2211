// Stand-in for the SiUSBXp USB wrapper and the RGB cube behind it, a device that can't be had
// here. No USB is used: the cube's memory (EEPROM, flash pages, white value, speed) is kept in
// this process for its whole life, so what the program writes it reads back. Only the members
// the program calls are here.
using System;
using System.Linq;

namespace SiUSBXp
{
    public class SiUSBXpDevice
    {
        const int FlashPageSize = 528;

        // The cube's memory, shared by every connection; erased memory reads 0xFF.
        static readonly byte[] eeprom = Enumerable.Repeat((byte)0xFF, 256).ToArray();
        static readonly byte[][] flashPages = new byte[4096][];
        static readonly byte[] white = { 0xFF, 0xFF, 0xFF };
        static bool fastMode;

        readonly bool fastConnection;

        /// <summary>
        /// Opens the normal or the fast connection to the cube.
        /// </summary>
        public SiUSBXpDevice(bool fastConnection)
        {
            this.fastConnection = fastConnection;
            IsConnected = true;
        }

        public bool IsConnected { get; private set; }

        public void Disconnect()
        {
            IsConnected = false;
        }

        /// <summary>
        /// Sends a command and returns the cube's reply, or null for a command it does not know.
        /// The stand-in answers at once, so the wait and timeout make no difference.
        /// </summary>
        public byte[] CommunicateToDevice(byte[] data, int wait, int timeout)
        {
            switch (data[0])
            {
                case 0x55:
                    // 0x55 0x01 switches the cube to fast mode, 0x55 0x00 back to normal.
                    fastMode = data[1] == 0x01;
                    return new byte[] { 0x55 };
                case (byte)'W':
                    Array.Copy(data, 1, white, 0, white.Length);
                    return new byte[] { data[0] };
                case (byte)'w':
                    return new byte[] { data[0] }.Concat(white).ToArray();
                case (byte)'K':
                    Array.Copy(data, 1, eeprom, 0, data.Length - 1);
                    return new byte[] { data[0] };
                case (byte)'k':
                    return new byte[] { data[0] }.Concat(eeprom).ToArray();
                case (byte)'F':
                    flashPages[data[1] * 256 + data[2]] = data.Skip(3).ToArray();
                    return data.Take(3).ToArray();
                case 0x66:
                    byte[] page = flashPages[data[1] * 256 + data[2]] ?? new byte[0];
                    return data.Take(3).Concat(page)
                        .Concat(Enumerable.Repeat((byte)0xFF, FlashPageSize - page.Length)).ToArray();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads what the cube sends without a command: once switched to fast mode it reports
        /// 0x55 0x06 on the fast connection. Null when it sends nothing.
        /// </summary>
        public byte[] ReadData(int length)
        {
            if (fastConnection && fastMode)
                return new byte[] { 0x55, 0x06 }.Take(length).ToArray();
            return null;
        }
    }
}
