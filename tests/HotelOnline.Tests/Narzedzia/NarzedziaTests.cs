/*
 * Checks that UniwersalnyString turns the double 1.5 into "1.5", with a dot.
 */
using Narzedzia;
using Xunit;

namespace HotelOnline.Tests.Narzedzia;

public class NarzedziaTests
{
    [Fact]
    public void Universal_string_keeps_a_double_value()
    {
        Assert.Equal("1.5", WalkaZNullami.UniwersalnyString(1.5d));
    }
}
