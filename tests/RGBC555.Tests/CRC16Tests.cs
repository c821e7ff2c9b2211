/*
 * Checks CRC16 over the ASCII bytes of "123456789": its default start value and polynomial must
 * give 0xAEE7, and CRC16_init(0xFFFF, 0x1021) must give 0x29B1.
 */
using System.Text;
using RGBC555;
using Xunit;

public class CRC16Tests
{
    static readonly byte[] Check = Encoding.ASCII.GetBytes("123456789");

    [Fact]
    public void DefaultStartValueAndPolynomialGiveAee7()
    {
        var crc = new CRC16();
        crc.Shift(Check);

        Assert.Equal(0xAEE7, crc.Value);
        Assert.Equal(0xAE, crc.CRC16_High);
        Assert.Equal(0xE7, crc.CRC16_Low);
        // CrcBytes holds the high byte first, then the low byte.
        Assert.Equal(new byte[] { 0xAE, 0xE7 }, crc.CrcBytes);
    }

    [Fact]
    public void InitWithOtherStartValueAndPolynomialIsHonoured()
    {
        var crc = new CRC16();
        crc.CRC16_init(0xFFFF, 0x1021);
        crc.Shift(Check);

        Assert.Equal(0x29B1, crc.Value);
    }
}
