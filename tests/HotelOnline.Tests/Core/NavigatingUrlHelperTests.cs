/*
 * Checks that NavigatingUrlHelper maps addresses containing no dot, such as about:blank and a
 * localhost URL, to UrlAction.None.
 */
using HotelOnlineStarter.Core;
using Xunit;

namespace HotelOnline.Tests.Core;

public class NavigatingUrlHelperTests
{
    [Fact]
    public void An_address_without_a_dot_is_no_action_of_the_app()
    {
        Assert.Equal(UrlAction.None, new NavigatingUrlHelper("about:blank").UrlAction);
        Assert.Equal(UrlAction.None, new NavigatingUrlHelper("http://localhost/start").UrlAction);
    }
}
