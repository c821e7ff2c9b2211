/*
 * Computes a 16-bit CRC bit by bit, most significant bit first, starting from 0xFFFF with
 * polynomial 0x8005 unless CRC16_init sets others. Bytes are fed through Shift, and the result is
 * read back through the properties.
 */
namespace RGBC555
{
	using System;
	
	public class CRC16
	{
		
		private const UInt16 Polynom = 0x8005;
		private const UInt16 InitialValue = 0xFFFF;
		
		private UInt16 polynom = Polynom;
		/// <summary>
		/// Held as a ulong, so left shifts leave bits above bit 15, but only bit 15 is tested and
		/// every getter masks to the low 16 bits.
		/// </summary>
		private ulong crcValue = InitialValue;
		
		public byte CRC16_High
		{
			get{
				return (byte)((crcValue>>8) & 0xFF);
			}
		}
		
		public byte CRC16_Low
		{
			get{
				return (byte)(crcValue & 0xFF);
			}
		}

        public byte[] CrcBytes
        {
            get
            {
                byte[] res = new byte[2];
                res[0] = (byte)((crcValue >> 8) & 0xFF);
                res[1] = (byte)(crcValue & 0xFF);
                return res;
            }
        }

        public UInt16 Value
        {
            get
            {
                return (UInt16)crcValue;
            }
        }
		
		public CRC16 ()
		{
			CRC16_init (InitialValue, Polynom);
		}
		
		public void CRC16_init(UInt16 startValue, UInt16 polynom) {
			crcValue = startValue;
			this.polynom = polynom;
		}
		
		public void Shift(int val) {
			for (int i = 0; i < 8; i++) {
				// Feedback is the CRC's top bit XORed with the data bit; only bit 7 of val is
				// tested each round, so only its low byte counts.
				if (((crcValue & 0x8000) != 0) ^ ((val & 0x80) != 0)) {
					crcValue = (crcValue << 1) ^ polynom;
				} else {
					crcValue <<= 1;
				}

				val <<= 1;
			}
		}
		
		public void Shift(byte[] values) {
			for (int i = 0; i < values.Length; i++) {
				
				Shift(values[i]);
			}
		}
		
	}
}
