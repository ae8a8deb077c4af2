/*
 * Tests of CardDecoder.Decode on ASCII card data. The helper wraps the data in '#' marks and asks
 * for offset 1 and the data's length, so only the wanted characters are read. Results are padded
 * with zeros to at least the input's length.
 */
using System.Text;
using ApplicationCommon.CardReader;
using Xunit;

namespace HotelOnline.Tests.ApplicationCommon;

public class CardDecoderTests
{
    static string Decode(string data, EnumNumbering numbering, EnumEndian endian, bool complement = false) =>
        CardDecoder.Decode(Encoding.ASCII.GetBytes("#" + data + "#"), numbering, endian, 1, data.Length, complement);

    [Fact]
    public void Decimal_reads_the_hex_bytes_in_the_chosen_byte_order_also_when_shorter_than_four()
    {
        // Worked example: bytes 0A 0B 0C 0D read low-endian give 0x0D0C0B0A = 218893066, and read
        // big-endian give 0x0A0B0C0D = 168496141. "0A0B00" read low-endian is 0x000B0A = 2826,
        // padded to six characters.
        Assert.Equal("218893066", Decode("0A0B0C0D", EnumNumbering.Decimal, EnumEndian.LowEndian));
        Assert.Equal("168496141", Decode("0A0B0C0D", EnumNumbering.Decimal, EnumEndian.BigEndian));
        Assert.Equal("002826", Decode("0A0B00", EnumNumbering.Decimal, EnumEndian.LowEndian));
        Assert.Equal("002571", Decode("000A0B", EnumNumbering.Decimal, EnumEndian.BigEndian));
    }

    [Fact]
    public void Decimal_complement_reads_the_bytes_as_unsigned()
    {
        Assert.Equal("4294967295", Decode("FFFFFFFF", EnumNumbering.Decimal, EnumEndian.LowEndian, true));
        Assert.Equal("00000001", Decode("01000000", EnumNumbering.Decimal, EnumEndian.LowEndian, true));
    }

    [Fact]
    public void Hex_writes_the_decimal_digits_as_hex_low_endian_digits_reversed()
    {
        Assert.Equal("0FF", Decode("255", EnumNumbering.Hex, EnumEndian.BigEndian));
        Assert.Equal("0FF", Decode("552", EnumNumbering.Hex, EnumEndian.LowEndian));
        Assert.Equal("ERROR1", Decode("12A", EnumNumbering.Hex, EnumEndian.None));
    }

    [Fact]
    public void Hex_complement_takes_a_negative_number_as_unsigned()
    {
        // The complement reads -1429365105 as unsigned: 4294967296 - 1429365105 = 2865602191 =
        // 0xAACD9E8F, padded to the input's 11 characters. Without the complement the minus sign
        // gives ERROR1.
        Assert.Equal("000AACD9E8F", Decode("-1429365105", EnumNumbering.Hex, EnumEndian.BigEndian, true));
        Assert.Equal("0FF", Decode("255", EnumNumbering.Hex, EnumEndian.BigEndian, true));
        Assert.Equal("ERROR1", Decode("-1429365105", EnumNumbering.Hex, EnumEndian.BigEndian));
    }

    [Fact]
    public void None_returns_the_chosen_bytes_as_text()
    {
        Assert.Equal("ab12", Decode("ab12", EnumNumbering.None, EnumEndian.LowEndian));
    }
}
