using System.Collections.Generic;

namespace RGBC555
{
    /// <summary>
    /// One page moved to or from the cube: a flash page with its PageIndex, or the EEPROM page
    /// that holds the sequence records.
    /// </summary>
    public class FlashPage
    {
        public const int Size = 528;    //bytes of one flash page

        public bool IsEepromPage { get; set; }

        public int PageIndex { get; set; }

        public List<byte> PageData { get; set; } = new List<byte>();
    }
}
