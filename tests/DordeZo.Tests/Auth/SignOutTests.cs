using Xunit;

namespace DordeZo.Tests.Auth;

public class SignOutTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task LogoutEndsSessionAndReleasingTheDeviceForgetsIt(bool releaseDevice)
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        await rig.Auth.LogoutAsync(releaseDevice);

        Assert.False(rig.Auth.HasSession);
        Assert.Null(await rig.Auth.GetCreditsAsync());
        Assert.Equal(!releaseDevice, rig.Auth.HasSavedSession);
        Assert.Equal(!releaseDevice, (await rig.Auth.LoginWithSavedSessionAsync()).Success);
    }
}
