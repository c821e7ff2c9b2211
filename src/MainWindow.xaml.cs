using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using SiUSBXp;

namespace RGBC555
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public const int MAXIUM_NUMBER_OF_FLASHPAGES = 4096;    //flash pages of 528 bytes in the cube

        /// <summary>
        /// Opens the cube's normal connection, or gives null when no cube answers. It touches no
        /// UI, since BackgroundWorker threads call it too.
        /// </summary>
        public static SiUSBXpDevice GetDevice()
        {
            return OpenDevice(false);
        }

        /// <summary>
        /// Opens the cube's fast connection, used after the cube was switched with 0x55 0x01.
        /// </summary>
        public static SiUSBXpDevice GetFastDevice()
        {
            return OpenDevice(true);
        }

        private static SiUSBXpDevice OpenDevice(bool fastConnection)
        {
            SiUSBXpDevice device = new SiUSBXpDevice(fastConnection);
            return device.IsConnected ? device : null;
        }
    }
}
