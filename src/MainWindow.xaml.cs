using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Serialization;
using Microsoft.Win32;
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

        const string XmlFilter = "Sequenzen (*.xml)|*.xml";

        public static readonly DependencyProperty CubeSequencesProperty = DependencyProperty.Register(
        "CubeSequences", typeof(ObservableCollection<CubeSequence>), typeof(MainWindow), new UIPropertyMetadata(null));

        public ObservableCollection<CubeSequence> CubeSequences
        {
            get { return (ObservableCollection<CubeSequence>)GetValue(CubeSequencesProperty); }
            set { SetValue(CubeSequencesProperty, value); }
        }

        public MainWindow()
        {
            InitializeComponent();
            CubeSequences = new ObservableCollection<CubeSequence>();
            DataContext = this;
        }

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

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            SiUSBXpDevice device = GetDevice();
            if (device != null)
                device.Disconnect();
            else
            {
                WarningDialog warning = new WarningDialog();
                warning.Owner = this;
                warning.Title = "Es wurde kein RGB Cube gefunden, bitte überprüfen Sie die Verbindung.";
                warning.StartCloseTimer();
                warning.ShowDialog();
            }
        }

        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = XmlFilter;
            if (dialog.ShowDialog(this) == true)
            {
                using (FileStream stream = File.OpenRead(dialog.FileName))
                {
                    var sequences = (ObservableCollection<CubeSequence>)
                        new XmlSerializer(typeof(ObservableCollection<CubeSequence>)).Deserialize(stream);
                    // The previews are not in the XML; they are rebuilt from the loaded LEDs.
                    foreach (CubeSequence sequence in sequences)
                        foreach (CubeImage image in sequence.CubeImages)
                            image.PixelsAsBitmapImage();
                    CubeSequences = sequences;
                }
            }
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = XmlFilter;
            if (dialog.ShowDialog(this) == true)
            {
                using (FileStream stream = File.Create(dialog.FileName))
                    new XmlSerializer(typeof(ObservableCollection<CubeSequence>)).Serialize(stream, CubeSequences);
            }
        }

        private TransferDialog CreateTransferDialog(int mode)
        {
            TransferDialog dialog = new TransferDialog();
            dialog.Owner = this;
            dialog.Mode = mode;
            dialog.CubeSequences = CubeSequences;
            return dialog;
        }

        private void ButtonTransfer_Click(object sender, RoutedEventArgs e)
        {
            CreateTransferDialog(0).ShowDialog();
        }

        private void ButtonRead_Click(object sender, RoutedEventArgs e)
        {
            TransferDialog dialog = CreateTransferDialog(1);
            if (dialog.ShowDialog() == true)
                CubeSequences = dialog.CubeSequences;
        }

        private void ButtonWhite_Click(object sender, RoutedEventArgs e)
        {
            WhiteDialog dialog = new WhiteDialog();
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void ButtonNewSequence_Click(object sender, RoutedEventArgs e)
        {
            CubeSequence sequence = new CubeSequence();
            sequence.Index = CubeSequences.Count + 1;
            sequence.IsActive = true;
            sequence.CubeImages.Add(new CubeImage { Index = 1 });
            CubeSequences.Add(sequence);
            ListSequences.SelectedItem = sequence;
        }

        private void ButtonNewImage_Click(object sender, RoutedEventArgs e)
        {
            CubeSequence sequence = ListSequences.SelectedItem as CubeSequence;
            if (sequence == null)
                return;
            // A new frame starts as a copy of the selected one, so animations are built step by step.
            CubeImage source = ListImages.SelectedItem as CubeImage;
            CubeImage image = source != null ? new CubeImage(source) : new CubeImage();
            image.Index = sequence.CubeImages.Count + 1;
            sequence.CubeImages.Add(image);
            ListImages.SelectedItem = image;
        }

        private void ButtonRandomColors_Click(object sender, RoutedEventArgs e)
        {
            CubeImage image = ListImages.SelectedItem as CubeImage;
            if (image != null)
                image.RandomizeColors(Environment.TickCount);
        }

        private void ImageAction_Click(object sender, RoutedEventArgs e)
        {
            CubeImage image = ListImages.SelectedItem as CubeImage;
            if (image != null)
            {
                typeof(CubeImage).GetMethod((string)((Button)e.Source).Tag).Invoke(image, null);
                // MoveUp and MoveDown swap the levels inside the Levels array, which no binding sees.
                LevelsView.Items.Refresh();
            }
        }
    }
}
