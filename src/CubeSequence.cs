using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RGBC555
{
    /// <summary>
    /// A sequence of frames and the values the cube plays it with. On the cube the frames' bytes
    /// stand back to back in flash pages, and an 8-byte record in the EEPROM page describes the
    /// sequence (see TransferDialog.GetEEPromData).
    /// </summary>
    public class CubeSequence
    {
        public int Index { get; set; }

        public bool IsActive { get; set; }

        public ObservableCollection<CubeImage> CubeImages { get; set; } = new ObservableCollection<CubeImage>();

        public int IntervallSeconds { get; set; }

        /// <summary>
        /// Counted in 10 ms steps, added to IntervallSeconds × 100.
        /// </summary>
        public int IntervallMilliseconds { get; set; }

        public int Repetition { get; set; }

        public int EventAfterSequenceEnd { get; set; }

        public int GetNumberOfFlashPages()
        {
            // Rounded up: 3 frames make 1125 bytes, so 3 pages.
            return (CubeImages.Count * CubeImage.Size + FlashPage.Size - 1) / FlashPage.Size;
        }

        /// <summary>
        /// The frames' bytes back to back, cut into flash pages numbered on from firstPageIndex.
        /// </summary>
        public List<FlashPage> GetFlashPages(int firstPageIndex)
        {
            List<byte> _bytes = new List<byte>();
            foreach (var _image in CubeImages)
                _bytes.AddRange(_image.GetImageBytes());

            List<FlashPage> _pages = new List<FlashPage>();
            for (int _offset = 0; _offset < _bytes.Count; _offset += FlashPage.Size)
            {
                FlashPage _page = new FlashPage();
                _page.PageIndex = firstPageIndex + _pages.Count;
                _page.PageData = _bytes.GetRange(_offset, Math.Min(FlashPage.Size, _bytes.Count - _offset));
                _pages.Add(_page);
            }
            return _pages;
        }

        /// <summary>
        /// Rebuilds the sequence whose EEPROM record starts at seqBase. pages[0] is the EEPROM page;
        /// flash page n follows at pages[n + 1], as ConfigRead_DoWork reads them.
        /// </summary>
        public static CubeSequence CreateSequenceFromFlashPages(List<FlashPage> pages, int seqBase)
        {
            List<byte> _record = pages[0].PageData;
            int _firstFlashPage = _record[seqBase] * 256 + _record[seqBase + 1];
            int _numberOfImages = _record[seqBase + 2] * 256 + _record[seqBase + 3];
            int _interval = _record[seqBase + 4] * 256 + _record[seqBase + 5];

            CubeSequence _sequence = new CubeSequence();
            _sequence.Index = (seqBase - 1) / 8 + 1;
            _sequence.IsActive = true;
            _sequence.IntervallSeconds = _interval / 100;
            _sequence.IntervallMilliseconds = _interval % 100;
            _sequence.Repetition = _record[seqBase + 6];
            _sequence.EventAfterSequenceEnd = _record[seqBase + 7];

            List<byte> _bytes = new List<byte>();
            for (int _page = _firstFlashPage; _bytes.Count < _numberOfImages * CubeImage.Size; _page++)
                _bytes.AddRange(pages[_page + 1].PageData);
            for (int i = 0; i < _numberOfImages; i++)
            {
                CubeImage _image = new CubeImage();
                _image.Index = i + 1;
                _image.SetImageBytes(_bytes.GetRange(i * CubeImage.Size, CubeImage.Size));
                _sequence.CubeImages.Add(_image);
            }
            return _sequence;
        }
    }
}
