using TordeBexLocal;
using Xunit;

namespace BackEnd.Tests;

public class TextsTests
{
    [Fact]
    public void TextsAreReadFromTheEmbeddedResources()
    {
        Assert.Equal("Cancel", Texts.CANCEL);
        Assert.Equal("More...", Texts.LBL_MORE);
        Assert.Equal("Login requierd!\n\nWill execute again after restart", Texts.MSG_AUTH_APP.Replace("\r\n", "\n"));
    }
}
