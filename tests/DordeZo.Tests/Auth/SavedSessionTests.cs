using Stubs;
using Xunit;

namespace DordeZo.Tests.Auth;

public class SavedSessionTests
{
    [Fact]
    public async Task StoredRefreshTokenRestoresTheSession()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();
        using var restarted = rig.NewManager();
        var raised = 0;
        restarted.AddSessionChangedHandler((_, _) => raised++);

        var result = await restarted.LoginWithSavedSessionAsync();

        Assert.True(result.Success);
        Assert.Equal(rig.Session!.Uid, result.Session!.Uid);
        Assert.Equal(AuthRig.Email, result.Session.Email);
        Assert.NotEqual(rig.Session.IdToken, result.Session.IdToken);
        Assert.Equal(1, raised);
        // A live session is handed back as it is.
        Assert.Same(result.Session, (await restarted.LoginWithSavedSessionAsync()).Session);
    }

    [Fact]
    public async Task NothingStoredOrAnUnknownTokenFails()
    {
        using var rig = new AuthRig(admin: true);
        Assert.False(rig.Auth.HasSavedSession);
        Assert.Equal("No stored refresh token found", (await rig.Auth.LoginWithSavedSessionAsync()).Error);

        await rig.SignedInAsync();
        using var elsewhere = rig.NewManager(new AuthServiceHandler());
        var result = await elsewhere.LoginWithSavedSessionAsync();

        Assert.False(result.Success);
        Assert.Equal("Failed to refresh token (400)", result.Error);
        Assert.False(elsewhere.HasSession);
    }
}
