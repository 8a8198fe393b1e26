using DordeZo.Auth.Models;
using Xunit;

namespace DordeZo.Tests.Auth;

public class PasswordSignInTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task GrantedAccountGetsSessionEventAndStoredRefreshToken(bool master)
    {
        using var rig = new AuthRig(admin: true);
        rig.Service.GrantAdmin(AuthRig.Email, master);
        var raised = 0;
        rig.Auth.AddSessionChangedHandler((_, _) => raised++);

        var result = await rig.Auth.LoginAsync(AuthRig.Email, AuthRig.Password);

        Assert.True(result.Success);
        Assert.True(result.IsAdminLogin);
        Assert.True(result.IsNewDevice);
        Assert.Same(result.Session, rig.Session);
        Assert.Equal(AuthRig.Email, result.Session!.Email);
        Assert.Equal(master, result.Session.IsMaster);
        Assert.Equal(SessionMode.Primary, rig.Auth.CurrentMode);
        Assert.Equal(1, raised);

        using var again = rig.NewManager();
        Assert.False((await again.LoginAsync(AuthRig.Email, AuthRig.Password)).IsNewDevice);
    }

    [Theory]
    [InlineData("wrong-pass1", true, "Invalid email or password")]
    [InlineData(AuthRig.Password, false, "No admin access for this account")]
    public async Task RefusedSignInLeavesNoSession(string password, bool admin, string error)
    {
        using var rig = new AuthRig(admin);

        var result = await rig.Auth.LoginAsync(AuthRig.Email, password);

        Assert.False(result.Success);
        Assert.Equal(error, result.Error);
        Assert.False(rig.Auth.HasSession);
        Assert.False(rig.Auth.HasSavedSession);
    }
}
