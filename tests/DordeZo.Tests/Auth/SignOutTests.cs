using App.Strings;
using Xunit;

namespace DordeZo.Tests.Auth;

[Collection("StringCache")]
public class SignOutTests
{
    // HasSavedSession and the entries a released device forgets are named by hidden strings: a
    // neutral token stands in slot 88 for this test.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task LogoutEndsSessionAndReleasingTheDeviceForgetsItsEntries(bool releaseDevice)
    {
        var saved = StringCache.CachedStrings[88];
        StringCache.CachedStrings[88] = "n88";
        try
        {
            using var rig = new AuthRig(admin: true);
            await rig.SignedInAsync();
            rig.Store.Save("n88", "entry");
            Assert.True(rig.Auth.HasSavedSession);

            await rig.Auth.LogoutAsync(releaseDevice);

            Assert.False(rig.Auth.HasSession);
            Assert.Null(await rig.Auth.GetCreditsAsync());
            Assert.Equal(!releaseDevice, rig.Auth.HasSavedSession);
        }
        finally
        {
            StringCache.CachedStrings[88] = saved;
        }
    }
}
