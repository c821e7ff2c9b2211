/*
 * Lets the user pick a white balance value from a color wheel image and sends it to the device. R,
 * G and B hold values from 0 to 63: a picked 8-bit color is divided by 4, and a value read from
 * the device is taken modulo 64. After rendering, the current value is read and a marker is placed
 * on the first matching pixel. Dragging inside the wheel updates R, G and B. Releasing the mouse,
 * leaving the wheel, OK or Return sends 'W' with the three values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SiUSBXp;

namespace RGBC555
{
    /// <summary>
    /// Interaktionslogik für WhiteDialog.xaml
    /// </summary>
    public partial class WhiteDialog : Window
    {
        /// <summary>
        /// True between a press and a release on the canvas; CanvImage_MouseMove ignores moves
        /// while it is false.
        /// </summary>
        bool isMouseDown = false;
        //Red
        public static readonly DependencyProperty RProperty = DependencyProperty.Register(
        "R", typeof(int), typeof(WhiteDialog), new UIPropertyMetadata(0));
        public static readonly DependencyProperty GProperty = DependencyProperty.Register(
        "G", typeof(int), typeof(WhiteDialog), new UIPropertyMetadata(0));
        public static readonly DependencyProperty BProperty = DependencyProperty.Register(
        "B", typeof(int), typeof(WhiteDialog), new UIPropertyMetadata(0));
        //Message
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        "Message", typeof(string), typeof(WhiteDialog), new UIPropertyMetadata(String.Empty));
        //Marker
        public static readonly DependencyProperty MarkerTopProperty = DependencyProperty.Register(
        "MarkerTop", typeof(double), typeof(WhiteDialog), new UIPropertyMetadata(70d));
        public static readonly DependencyProperty MarkerLeftProperty = DependencyProperty.Register(
        "MarkerLeft", typeof(double), typeof(WhiteDialog), new UIPropertyMetadata(70d));

        public int R
        {
            get { return (int)GetValue(RProperty); }
            set { SetValue(RProperty, value); }
        }

        public int G
        {
            get { return (int)GetValue(GProperty); }
            set { SetValue(GProperty, value); }
        }

        public int B
        {
            get { return (int)GetValue(BProperty); }
            set { SetValue(BProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public double MarkerTop
        {
            get { return (double)GetValue(MarkerTopProperty); }
            set { SetValue(MarkerTopProperty, value); }
        }

        public double MarkerLeft
        {
            get { return (double)GetValue(MarkerLeftProperty); }
            set { SetValue(MarkerLeftProperty, value); }
        }

        System.Windows.Ink.DrawingAttributes drawingAttributes = new System.Windows.Ink.DrawingAttributes();
        /// <summary>
        /// Last picked 8-bit color; it starts as white.
        /// </summary>
        Color selectedColor = Colors.White;

        public Color SelectedColor
        {
            get { return selectedColor; }
            private set
            {
                // R, G and B are recomputed only when the color actually changes, so repeated
                // moves over the same pixel leave them alone.
                if (selectedColor != value)
                {
                    selectedColor = value;
                    UpdateTextBoxes();
                }
            }
        }

        public WhiteDialog()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            SetWhite();
            // The dialog closes with DialogResult true whatever SetWhite returned.
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Sends 'W', R, G, B and counts it a success only if the reply starts with 'W'; the byte
        /// casts keep the low 8 bits. Message reports the outcome, and when a device was found its
        /// connection is closed in every case.
        /// </summary>
        private bool SetWhite()
        {
            var device = MainWindow.GetDevice();
            bool result = false;
            if (device != null && device.IsConnected)
            {
                try
                {
                    byte[] buffer = new byte[4];
                    buffer[0] = Convert.ToByte('W');
                    buffer[1] = (byte)R;
                    buffer[2] = (byte)G;
                    buffer[3] = (byte)B;
                    buffer = device.CommunicateToDevice(buffer, 0, 5);
                    if (buffer != null)
                        if (buffer[0] == 'W')
                            result = true;
                        else
                            result = false;
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
                finally { device.Disconnect(); }
                if (!result)
                    Message = "Der Weißabgleichswert konnte nicht gesetzt werden.";
                else
                    Message = "Weißabgleich erfolgreich gesetzt";
            }
            else
                Message = "Der Weißabgleichswert konnte nicht gesetzt werden.\r\nBitte überprüfen Sie die Verbindung zum Gerät.";
            return result;
        }

        /// <summary>
        /// Sends 'w' and expects at least 4 bytes starting with 'w'. Bytes 1 to 3 become R, G and
        /// B, reduced modulo 0x40 into 0 to 63; for example, a reply byte 0x45 gives 5. Message is
        /// set only on failure.
        /// </summary>
        private bool LoadWhite()
        {
            var device = MainWindow.GetDevice();
            bool result = false;
            if (device != null && device.IsConnected)
            {
                try
                {
                    byte[] buffer = new byte[1];
                    buffer[0] = Convert.ToByte('w');
                    buffer = device.CommunicateToDevice(buffer, 0, 10);
                    if (buffer != null && buffer[0] == 'w' && buffer.Length >= 4)
                    {
                        R = buffer[1] % 0x40;
                        G = buffer[2] % 0x40;
                        B = buffer[3] % 0x40;
                        result = true;
                    }
                    else
                    {
                        result = false;
                        Message = "Der aktuelle Weißabgleichwert konnte nicht gelesen werden.";
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Message = "Der aktuelle Weißabgleichwert konnte nicht gelesen werden.";
                }
                finally { device.Disconnect(); }
            }
            else
                Message = "Der aktuelle Weißabgleichwert konnte nicht gelesen werden.\r\nBitte überprüfen Sie die Verbindung zum Gerät.";
            return result;
        }

        /// <summary>
        /// Maps 0 to 255 onto 0 to 63 by integer division: 255 gives 63 and 130 gives 32.
        /// </summary>
        private void UpdateTextBoxes()
        {
            R = selectedColor.R / 4;
            G = selectedColor.G / 4;
            B = selectedColor.B / 4;
        }

        /// <summary>
        /// Scans the image column by column, top to bottom within each column, and puts the marker
        /// on the first pixel whose bytes, divided by 4, match R, G and B. Bytes 2, 1 and 0 are
        /// read as red, green and blue. If no pixel matches, the marker stays where it was. The
        /// 5-pixel shift is the same one used in CanvImage_MouseMove.
        /// </summary>
        private void SetMarker()
        {
            BitmapSource bitmap = (BitmapSource)ColorImage.Source;

            byte[] pixels = new byte[4];

            int stride = (bitmap.PixelWidth * bitmap.Format.BitsPerPixel + 7) / 8;
            bool found = false;
            for (int x = 0; x < bitmap.PixelWidth; x++)
            {
                for (int y = 0; y < bitmap.PixelHeight; y++)
                {
                    bitmap.CopyPixels(new Int32Rect(x, y, 1, 1), pixels, stride, 0);
                    if (R == (pixels[2] / 4) && G == (pixels[1] / 4) && B == (pixels[0] / 4))
                    {
                        MarkerLeft = x - 5;
                        MarkerTop = y - 5;
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }
        }

        private void CanvImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown)
                return;

            try
            {
                // The wheel is treated as a circle centred at (77, 77) with radius 76. For
                // example, a point at (160, 77) is 83 away, so picking stops there and the current
                // value is sent.
                var offsetX = (int)Mouse.GetPosition(CanvImage).X - 77;
                var offsetY = (int)Mouse.GetPosition(CanvImage).Y - 77;
                var distanceFromCentre = Math.Sqrt((offsetX * offsetX) + (offsetY * offsetY));

                if (distanceFromCentre > 76)
                {
                    SetWhite();
                    isMouseDown = false;
                    return;
                }

                var selected = new CroppedBitmap(ColorImage.Source as BitmapSource,
                    new Int32Rect((int)Mouse.GetPosition(CanvImage).X,
                        (int)Mouse.GetPosition(CanvImage).Y, 1, 1));
                byte[] pixels = new byte[4];
                // If copying fails, pixels stays all zero and the picked color becomes black.
                try
                {
                    selected.CopyPixels(pixels, 4, 0);
                }
                catch
                {

                }
                ellipsePixel.SetValue(Canvas.LeftProperty, Mouse.GetPosition(CanvImage).X - 5);
                ellipsePixel.SetValue(Canvas.TopProperty, Mouse.GetPosition(CanvImage).Y - 5);
                CanvImage.InvalidateVisual();
                // Bytes 2, 1 and 0 are taken as red, green and blue; setting SelectedColor updates
                // R, G and B through its setter.
                SelectedColor = Color.FromArgb(0xff, pixels[2], pixels[1], pixels[0]);
            }
            catch { }
        }

        private void CanvImage_MouseDown(object sender, MouseButtonEventArgs e)
        {

            isMouseDown = true;
        }

        private void CanvImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = false;
            // Each release sends the current value, so the device follows the pick while the
            // dialog is still open.
            SetWhite();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Return acts like OK only while buttonOk is enabled and visible; Escape acts like
            // Cancel.
            if (e.Key == Key.Return)
            {
                if (buttonOk.IsEnabled && buttonOk.IsVisible)
                {
                    SetWhite();
                    DialogResult = true;
                    Close();
                }
            }
            else if (e.Key == Key.Escape)
            {
                DialogResult = false;
                Close();
            }
        }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging this ellipse.
            DragMove();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Fills R, G and B with the device's current value once the window has rendered and
            // puts the marker on it; if the read fails, only Message is set.
            if (LoadWhite())
                SetMarker();
        }
    }
}
