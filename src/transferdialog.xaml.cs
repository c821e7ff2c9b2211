/*
 * Transfers sequences between this window and a USB device, in the direction chosen by Mode. Once
 * the window has rendered, a handshake runs first on the normal connection and then on the fast
 * connection. After a successful handshake, Mode 0 packs the selected sequences into flash pages
 * plus one EEPROM table page and gives them to the write worker. Mode 1 starts the read worker,
 * which fetches the table and then as many flash pages as the table implies. Both workers report
 * into Progress and leave their outcome in e.Result; the completion handlers turn it into Message,
 * button visibility and, for a read, a new CubeSequences collection, and then call
 * SetDeviceToLowSpeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using SiUSBXp;
using System.Collections.ObjectModel;

namespace RGBC555
{
    /// <summary>
    /// Interaction logic for TransferDialog.xaml
    /// </summary>
    public partial class TransferDialog : Window
    {
        /// <summary>
        /// Text shown to the user; with DataContext set to the window itself, the XAML can bind to
        /// it. Only UI-thread handlers set it, because a dependency property may only be set from
        /// the thread that owns the window.
        /// </summary>
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        "Message", typeof(string), typeof(TransferDialog), new UIPropertyMetadata(String.Empty));

        /// <summary>
        /// Percentage from 0 to 100, fed by both workers through ConfigTrasfer_ProgressChanged.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(
        "Progress", typeof(int), typeof(TransferDialog), new UIPropertyMetadata(0));

        /// <summary>
        /// Direction of the transfer: 0 writes CubeSequences to the device and 1 reads them back.
        /// It is checked in Window_ContentRendered, so it must be set before the window is shown.
        /// Any other value starts neither transfer and sets no message.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
        "Mode", typeof(int), typeof(TransferDialog), new UIPropertyMetadata(0));


        /// <summary>
        /// Worker for Mode 0; its argument is the page list built by
        /// SendFlashPagesAndEepromToDevice.
        /// </summary>
        BackgroundWorker configWrite;
        /// <summary>
        /// Worker for Mode 1; its result is either an error string or the list of pages read.
        /// </summary>
        BackgroundWorker configRead;
        /// <summary>
        /// Summary of transferred and skipped sequence indices. GetEEPromData builds it on the UI
        /// thread before the write worker starts, and WriteData only reads it to append it to the
        /// success text.
        /// </summary>
        string writtenSequences = String.Empty;

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public int Progress
        {
            get { return (int)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public int Mode
        {
            get { return (int)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Input for Mode 0, so it must be set before the window renders. After a successful read
        /// in Mode 1 it is replaced by a new collection rather than filled in place, so holders of
        /// the old instance do not see the result.
        /// </summary>
        public ObservableCollection<CubeSequence> CubeSequences
        {
            get;
            set;
        }

        public TransferDialog()
        {
            InitializeComponent();
            configWrite = new BackgroundWorker();
            configWrite.ProgressChanged += new ProgressChangedEventHandler(ConfigTrasfer_ProgressChanged);
            configWrite.DoWork += new DoWorkEventHandler(ConfigWrite_DoWork);
            configWrite.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ConfigWrite_RunWorkerCompleted);
            // Both workers share one progress handler; WorkerReportsProgress must be true, or
            // BackgroundWorker.ReportProgress throws InvalidOperationException.
            configWrite.WorkerReportsProgress = true;

            configRead = new BackgroundWorker();
            configRead.ProgressChanged += new ProgressChangedEventHandler(ConfigTrasfer_ProgressChanged);
            configRead.DoWork += new DoWorkEventHandler(ConfigRead_DoWork);
            configRead.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ConfigRead_RunWorkerCompleted);
            configRead.WorkerReportsProgress = true;
            DataContext = this;
        }

        /// <summary>
        /// Setting DialogResult only works when the window was opened with ShowDialog.
        /// </summary>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
         
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, here the UI
        /// thread, so setting the dependency property is allowed.
        /// </summary>
        private void ConfigTrasfer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Progress = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs the whole handshake synchronously on the UI thread, including the 200 ms pause, so
        /// the window does not respond until it is over.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            string _message = "Die Übertragung der Sequenzen konnte nicht gestartet werden.";
            var device = MainWindow.GetDevice();
            if (device != null)
            {
                List<byte> _selectCommunication = new List<byte>();
                _selectCommunication.Add(0x55);
                _selectCommunication.Add(0x01);
                // First step: sends 0x55, 0x01 over the normal connection and goes on only if the
                // reply starts with 0x55. That connection is closed before the fast connection is
                // requested.
                byte[] _resultConnection = device.CommunicateToDevice(_selectCommunication.ToArray(), 0, 6);
                device.Disconnect();
                if (_resultConnection != null && _resultConnection[0] == 0x55)
                {
                    device = MainWindow.GetFastDevice();
                    if (device != null)
                    {
                        // Second step on the fast connection: waits 200 ms, reads 8 bytes and
                        // requires them to start with 0x55, 0x06. Each of the four failure
                        // branches shows the same message and the Cancel button.
                        System.Threading.Thread.Sleep(200);
                        _resultConnection = device.ReadData(8);
                        device.Disconnect();
                        if (_resultConnection != null && _resultConnection[0] == 0x55 && _resultConnection[1] == 0x06)
                        {
                            // Mode 0 builds the pages on the UI thread before handing them to the
                            // write worker; Mode 1 starts the read worker directly.
                            if (Mode == 0)
                                SendFlashPagesAndEepromToDevice();
                            else if (Mode == 1)
                                configRead.RunWorkerAsync();
                        }
                        else
                        {
                            Message = _message;
                            ButtonCancel.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        Message = _message;
                        ButtonCancel.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    Message = _message;
                    ButtonCancel.Visibility = Visibility.Visible;
                }
            }
            else
            {
                Message = _message;
                ButtonCancel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A sequence is taken when it is active, the running page total plus its own pages stays
        /// below MAXIUM_NUMBER_OF_FLASHPAGES, and fewer than 0x14 sequences have been taken; these
        /// are the same rules as in GetEEPromData. A sequence that does not fit is skipped, but the
        /// loop goes on, so a smaller later one can still be taken. The indices handed out here
        /// match the first-page fields of the table only while GetFlashPages returns exactly
        /// GetNumberOfFlashPages pages.
        /// </summary>
        private void SendFlashPagesAndEepromToDevice()
        {
            int _totalFlashPages = 0;
            List<FlashPage> _pagesToSend = new List<FlashPage>();
            FlashPage _eepromData = new FlashPage();
            _eepromData.IsEepromPage = true;
            // Built before the loop, so writtenSequences is ready before the worker starts.
            _eepromData.PageData = GetEEPromData();
            byte _numberOfSequences = 0;
            foreach (var _sequence in CubeSequences)
            {
                if (_sequence.IsActive &&
                    _totalFlashPages + _sequence.GetNumberOfFlashPages() < MainWindow.MAXIUM_NUMBER_OF_FLASHPAGES &&
                    _numberOfSequences < 0x14)
                {
                    _numberOfSequences++; 
                    // Pages are numbered from the current total, so the first sequence starts at
                    // page 0 and each later one follows right after the previous one.
                    _pagesToSend.AddRange(_sequence.GetFlashPages(_totalFlashPages));
                    _totalFlashPages = _pagesToSend.Count;
                }
            }
            // The table page goes last, so every flash page is written before it.
            _pagesToSend.Add(_eepromData);
            configWrite.RunWorkerAsync(_pagesToSend);
        }

        /// <summary>
        /// Byte 0 holds the number of selected sequences. Then come 8 bytes per selected sequence,
        /// in order: first flash page, image count and interval as big-endian 16-bit values, then
        /// repetition and end event as one byte each. Entry i therefore starts at byte i * 8 + 1,
        /// the offset used when reading. Example: two sequences of 3 and 5 pages get first pages 0
        /// and 3, with entries at bytes 1 and 9.
        /// </summary>
        private List<byte> GetEEPromData()
        {
            List<byte> _returnBytes = new List<byte>();
            int _totalFlashPages = 0;
            byte _numberOfSequences = 0;
            // Placeholder that makes the entries start at byte 1; it is overwritten with the real
            // count after the loop.
            _returnBytes.Add((byte)CubeSequences.Count);
            writtenSequences = "\r\nFolgende Sequenzen wurden übertragen:\r\n";
            var notinseq = string.Empty;
            foreach (var _sequence in CubeSequences)
            {
                if (_sequence.IsActive &&
                    _totalFlashPages + _sequence.GetNumberOfFlashPages() < MainWindow.MAXIUM_NUMBER_OF_FLASHPAGES &&
                    _numberOfSequences < 0x014)
                {
                    writtenSequences += _sequence.Index;
                    writtenSequences += ", ";
                    _numberOfSequences++;
                    int _firstFlashPage = _totalFlashPages;
                    _totalFlashPages += _sequence.GetNumberOfFlashPages();
                    // The reader turns the image count back into a page count.
                    int _numberOfImages = _sequence.CubeImages.Count;
                    // Example: 2 seconds and 30 milliseconds give 2 * 100 + 30 = 230, stored as
                    // 0x00, 0xE6. Anything below 4 is raised to 4.
                    int _interval = _sequence.IntervallMilliseconds + (_sequence.IntervallSeconds * 100);
                    if (_interval < 0x04)
                        _interval = 0x04;
                    byte _repetition = (byte)_sequence.Repetition;
                    byte _eventAfterSequenceEnd = (byte)_sequence.EventAfterSequenceEnd;
                    // The & 0xFF on the high byte keeps only the low 16 bits of each value.
                    _returnBytes.Add((byte)((_firstFlashPage / 0x100) & 0xFF));
                    _returnBytes.Add((byte)((_firstFlashPage % 0x100) & 0xFF));
                    _returnBytes.Add((byte)((_numberOfImages / 0x100) & 0xFF));
                    _returnBytes.Add((byte)((_numberOfImages % 0x100) & 0xFF));
                    _returnBytes.Add((byte)((_interval / 0x100) & 0xFF));
                    _returnBytes.Add((byte)((_interval % 0x100) & 0xFF));
                    _returnBytes.Add(_repetition);
                    _returnBytes.Add(_eventAfterSequenceEnd);
                }
                else if (_sequence.IsActive)
                {
                    // Active sequences left out because of the page limit or the count limit are
                    // listed separately in the summary.
                    if(_totalFlashPages + _sequence.GetNumberOfFlashPages() >= MainWindow.MAXIUM_NUMBER_OF_FLASHPAGES ||
                    _numberOfSequences >= 0x014)
                    {
                        notinseq += _sequence.Index;
                        notinseq += ", ";
                    }
                }
            }
            // The count actually written, which can be smaller than CubeSequences.Count.
            _returnBytes[0] = _numberOfSequences;
            if (notinseq != string.Empty)
            {
                writtenSequences += "\r\n\r\nFolgende aktive Sequenzen wurden wegen Speichermangel\r\n"+
                    "oder Überschreitung der Maximalanzahl nicht übertragen:\r\n";
                writtenSequences += notinseq;
            }
            return _returnBytes;
        }

        /// <summary>
        /// Sends 0x55, 0x00 on the fast connection, the first handshake command with 0x00 in place
        /// of 0x01. The reply is not checked. Both completion handlers call this.
        /// </summary>
        private void SetDeviceToLowSpeed()
        {
            SiUSBXpDevice _device = MainWindow.GetFastDevice();
            if (_device != null)
            {
                List<byte> _selectCommunication = new List<byte>();
                _selectCommunication.Add(0x55);
                _selectCommunication.Add(0x00);
                _device.CommunicateToDevice(_selectCommunication.ToArray(), 0, 6);
                _device.Disconnect();
            }
        }

        /// <summary>
        /// Runs on the UI thread. A string result is shown as it is. A page list is turned back
        /// into sequences: the EEPROM page is its first entry, its byte 0 is the count, and entry i
        /// begins at i * 8 + 1, matching GetEEPromData.
        /// </summary>
        private void ConfigRead_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result == null || e.Result is string)
                Message = e.Result.ToString();
            else if (e.Result is List<FlashPage>)
            {
                CubeSequences = new ObservableCollection<CubeSequence>();
                List<FlashPage> _pages = (List<FlashPage>)e.Result;
                int _numberOfSequences = _pages[0].PageData[0];

                for (int i = 0; i < _numberOfSequences; i++)
                {
                    int _seqBase = i * 8 + 1;
                    CubeSequences.Add(CubeSequence.CreateSequenceFromFlashPages(_pages, _seqBase));
                }
                Message = "Konfiguration erfolgreich gelesen";
                ButtonOk.Visibility = Visibility.Visible;
            }
            // Cancel is shown after every read, whatever the outcome.
            ButtonCancel.Visibility = Visibility.Visible;
            SetDeviceToLowSpeed();
        }

        /// <summary>
        /// Runs on a worker thread, so everything meant for the UI leaves through e.Result and
        /// ReportProgress.
        /// </summary>
        private void ConfigRead_DoWork(object sender, DoWorkEventArgs e)
        {
            List<FlashPage> _pages = new List<FlashPage>();
            SiUSBXpDevice _device = MainWindow.GetFastDevice();
            bool _result = true;
            int _page = 0;
            int _numberOfFlashPages = MainWindow.MAXIUM_NUMBER_OF_FLASHPAGES;
            if (_device != null && _device.IsConnected)
            {
                try
                {
                    // Reads the table into _pages[0]. If that fails, the list stays empty, the
                    // indexing on the next line throws, and the catch turns this into a failure
                    // with the page limit as the count.
                    _result = GetEepromDataFromDevice(_pages, _device, _result);
                    int _numberOfSequences = _pages[0].PageData[0];
                    // A count of 0 or 0xFF means no table and selects the no-data message below.
                    if (_numberOfSequences != 0 && _numberOfSequences != 0xff)
                    {
                        // Only the last table entry is used: pages are handed out in ascending
                        // order on write, so its first page plus its own length gives the total to
                        // read. Example: if the last sequence starts at page 3 and its images fill
                        // two and a half pages, three pages are counted and pages 0 to 5 are
                        // fetched.
                        int _firstFlashPageAddressRelative = (_numberOfSequences -1) * 8 + 1;
                        int _firstFlashPage = (_pages[0].PageData[_firstFlashPageAddressRelative] * 256) +
                            _pages[0].PageData[_firstFlashPageAddressRelative + 1];
                       int _numberOfBytes = ((_pages[0].PageData[_firstFlashPageAddressRelative + 2] * 256) +
                           _pages[0].PageData[_firstFlashPageAddressRelative + 3]) * CubeImage.Size;
                        //Anzahl der FlashPages für die letzte Sequenz vom ersten bis zum letzten Bild
                        int _flashpagesFromLastSeq = _numberOfBytes / FlashPage.Size;
                        if (_numberOfBytes % FlashPage.Size != 0)
                            _flashpagesFromLastSeq++;
                        _numberOfFlashPages = _firstFlashPage + _flashpagesFromLastSeq;
                        // The loop ends at the first page that cannot be read, leaving _result
                        // false.
                        for (_page = 0; _page < _numberOfFlashPages && _result != false; _page++)
                        {
                            _result = GetFlashPageFromDevice(_pages, _device, _result, _page);
                            if (_result)
                            {
                                // Example with 6 pages: page 0 reports 0 and page 5 reports 100. A
                                // single page reports 100 at once.
                                int _currentProgress = _numberOfFlashPages > 1 ? (_page * 100) / (_numberOfFlashPages - 1) : 100;
                                configRead.ReportProgress(_currentProgress);
                            }
                        }
                    }
                    else
                    {
                        _result = false;
                        _numberOfFlashPages = 0;
                    }
                }
                catch { _result = false; }
                finally { _device.Disconnect(); }

                // The for-increment runs before the loop condition is tested, so after a failed
                // read _page is one past the failing index. The count in the message is the page
                // limit, not the number of pages to read.
                if (!_result && _numberOfFlashPages != 0)
                {
                    e.Result = "Die Konfiguration konnte nicht gelesen werden.\r\nFlashPage " + 
                        _page + " von " + MainWindow.MAXIUM_NUMBER_OF_FLASHPAGES;
                }
                else if (!_result && _numberOfFlashPages == 0)
                {
                    e.Result = "Die Konfiguration konnte nicht gelesen werden.\r\nEs sind keine Daten im Gerät gespeichert";
                }
                else
                    e.Result = _pages;
            }
            else
                e.Result = "Es wurde kein ID100 gefunden, bitte überprüfen Sie die Verbindung.\r\nDie Konfiguration konnte nicht gelesen werden.";
        }

        /// <summary>
        /// Sends the single byte 'k' and accepts the reply only if it echoes that byte. The echo is
        /// removed, so the stored page holds the table from byte 0. The incoming result value is
        /// overwritten, so the return reflects this read alone.
        /// </summary>
        private bool GetEepromDataFromDevice(List<FlashPage> pages, SiUSBXpDevice device, bool result)
        {
            result = false;
            List<byte> _selectCommunication = new List<byte>();
            byte _readEepromCommand = Convert.ToByte('k');
            _selectCommunication.Add(_readEepromCommand);
            List<byte> _resultConnection = new List<byte>();
            _resultConnection.AddRange(device.CommunicateToDevice(_selectCommunication.ToArray(), 0, 0x190));
            if (_resultConnection != null && _resultConnection[0] == _readEepromCommand)
            {
                FlashPage _loadpage = new FlashPage();
                _loadpage.IsEepromPage = true;
                _loadpage.PageData.AddRange(_resultConnection);
                _loadpage.PageData.RemoveAt(0);
                pages.Add(_loadpage);
                result = true;
            }
            return result;
        }

        private bool GetFlashPageFromDevice(List<FlashPage> pages, SiUSBXpDevice device, bool result, int pageIndex)
        {
            result = false;
            List<byte> _selectCommunication = new List<byte>();
            _selectCommunication.Add(0x66);
            _selectCommunication.Add((byte)((pageIndex >> 8) & 0xFF));
            _selectCommunication.Add((byte)(pageIndex & 0xFF));
            List<byte> _resultConnection = new List<byte>();
            // The request is 0x66 followed by the page index as big-endian 16 bits. The reply must
            // echo all three bytes, which are then stripped so that PageData holds only the page
            // contents.
            _resultConnection.AddRange(device.CommunicateToDevice(_selectCommunication.ToArray(), 0, 0x44C));
            if (_resultConnection != null && _resultConnection[0] == 0x66 &&
                _selectCommunication[1] == _resultConnection[1] &&
                _selectCommunication[2] == _resultConnection[2])
            {
                FlashPage _loadpage = new FlashPage();
                _loadpage.PageIndex = pageIndex;
                _loadpage.PageData.AddRange(_resultConnection);
                _loadpage.PageData.RemoveAt(0);
                _loadpage.PageData.RemoveAt(0);
                _loadpage.PageData.RemoveAt(0);
                pages.Add(_loadpage);
                result = true;
            }
            return result;
        }

        private void ConfigWrite_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows the worker's text and the OK button whatever the outcome, then sends the
            // closing command.
            Message = e.Result.ToString();
            ButtonOk.Visibility = Visibility.Visible;
            SetDeviceToLowSpeed();
        }

        private void ConfigWrite_DoWork(object sender, DoWorkEventArgs e)
        { 
            WriteData(e);
        }

        /// <summary>
        /// Writes pages in list order and stops at the first page that is not acknowledged; that
        /// iteration leaves its error text in e.Result. The table page is acknowledged by an echo
        /// of its command byte alone, and a flash page by an echo of the command byte and both
        /// index bytes.
        /// </summary>
        private void WriteData(DoWorkEventArgs e)
        {
            SiUSBXpDevice _device = MainWindow.GetFastDevice();
            bool _result = true;
            int _page = 0;
            List<FlashPage> _pages = (List<FlashPage>)e.Argument;
            if (_device != null && _device.IsConnected)
            {
                try
                {
                    for (_page = 0; _page < _pages.Count && _result != false; _page++)
                    {
                        FlashPage _currentPage = _pages[_page];
                        _result = false;
                        if (_currentPage.IsEepromPage)
                        {
                            byte _eepromWriteCommand = Convert.ToByte('K');
                            List<byte> _selectCommunication = new List<byte>();
                            _selectCommunication.Add(_eepromWriteCommand);
                            _selectCommunication.AddRange(_currentPage.PageData);
                            // The table page goes out as 'K' followed by its bytes; this call
                            // passes 1000 as the second argument where the flash writes pass 0.
                            var _resultConnection = _device.CommunicateToDevice(_selectCommunication.ToArray(), 1000, 10);
                            if (_resultConnection != null && _resultConnection.Length > 0 &&
                                _resultConnection[0] == _eepromWriteCommand)
                            {
                                _result = true;
                                // Progress is throttled: with fewer than 100 pages, every page
                                // reports; otherwise only every (Count / 100)-th page does.
                                // Example: with 250 pages every second page reports, and page 4
                                // shows 4 * 100 / 249 = 1 percent.
                                if (_pages.Count < 100 || _page % (_pages.Count / 100) == 0)
                                {
                                    int _currentProgress = _pages.Count > 1 ? (_page * 100) / (_pages.Count - 1) : 100;
                                    configWrite.ReportProgress(_currentProgress);
                                }
                            }
                            else
                                e.Result = "Die Konfiguration konnten nicht erfolgreich in das EEPROM geschrieben werden.";
                        }
                        else
                        {
                            List<byte> _selectCommunication = new List<byte>();
                            byte _flashPageWriteCommand = Convert.ToByte('F');
                            _selectCommunication.Add(_flashPageWriteCommand);
                            _selectCommunication.Add((byte)((_currentPage.PageIndex >> 8) & 0xFF));
                            _selectCommunication.Add((byte)(_currentPage.PageIndex & 0xFF));
                            _selectCommunication.AddRange(_currentPage.PageData);
                            byte[] _resultConnection = _device.CommunicateToDevice(
                                _selectCommunication.ToArray(), 0, 10);

                            // On failure the page is shown counting from 1, and the total excludes
                            // the table page, hence Count - 1.
                            if (_resultConnection != null &&
                                _resultConnection[0] == _flashPageWriteCommand &&
                                _resultConnection[1] == ((_currentPage.PageIndex >> 8) & 0xFF) &&
                                _resultConnection[2] == (_currentPage.PageIndex & 0xFF))
                            {
                                _result = true;
                                if (_pages.Count < 100 || _page % (_pages.Count / 100) == 0)
                                {
                                    int _currentProgress = _pages.Count > 1 ? (_page * 100) / (_pages.Count - 1) : 100;
                                    configWrite.ReportProgress(_currentProgress);
                                }
                            }
                            else
                                e.Result = "Die Sequenzen konnte nicht übertragen werden.\r\nFlashPage " +
                                    (_currentPage.PageIndex + 1) + " von " + (_pages.Count - 1);
                        }
                    }
                }
                catch
                {
                    _result = false;
                    e.Result = "Die Konfiguration konnte nicht übertragen werden.";
                }
                finally { _device.Disconnect(); }
                // Only a fully acknowledged run replaces e.Result with the success text and the
                // summary from GetEEPromData.
                if (_result)
                    e.Result = "Die Konfiguration wurde erfolgreich geschrieben.\r\n" + writtenSequences;
            }
            else
            {
                e.Result = "Es wurde kein RGB Cube gefunden, bitte überprüfen Sie die Verbindung.\r\nDie Konfiguration konnte nicht übertragen werden.";
            }
        }
    }


}
