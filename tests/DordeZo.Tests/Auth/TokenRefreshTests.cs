using Xunit;

namespace DordeZo.Tests.Auth;

public class TokenRefreshTests
{
    [Fact]
    public async Task RefreshTokenAsyncRenewsTheIdToken()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();
        var before = rig.Session!;

        var result = await rig.Auth.RefreshTokenAsync();

        Assert.True(result.Success);
        Assert.Same(result.Session, rig.Session);
        Assert.NotEqual(before.IdToken, result.Session!.IdToken);
        Assert.Equal((before.Uid, before.Email), (result.Session.Uid, result.Session.Email));
    }

    [Theory]
    [InlineData(3600, false)]
    [InlineData(30, true)]
    public async Task TokenNearItsExpiryIsRefreshedWhenChecked(int lifetimeSeconds, bool refreshed)
    {
        using var rig = new AuthRig(admin: true);
        rig.Service.TokenLifetime = TimeSpan.FromSeconds(lifetimeSeconds);
        await rig.SignedInAsync();
        var before = rig.Session!.IdToken;

        Assert.True(await rig.Auth.IsTokenValidAsync());
        Assert.Equal(refreshed, before != rig.Session!.IdToken);
    }

    [Fact]
    public async Task WithoutSessionOrStoredTokenNothingRefreshes()
    {
        using var rig = new AuthRig(admin: true);
        Assert.False(await rig.Auth.IsTokenValidAsync());
        Assert.Equal("No active session", (await rig.Auth.RefreshTokenAsync()).Error);

        // A session from an ID token has no stored refresh token to renew it with.
        rig.Service.TokenLifetime = TimeSpan.FromSeconds(30);
        await rig.Auth.LoginWithAccessTokenAsync(rig.Service.IssueIdToken(AuthRig.Email));
        Assert.False(await rig.Auth.IsTokenValidAsync());
        Assert.Equal("No refresh token available", (await rig.Auth.RefreshTokenAsync()).Error);
    }

    [Fact]
    public async Task RefreshAsyncFailsOnItsBlankTokenUrl()
    {
        using var rig = new AuthRig(admin: true);
        Assert.False((await rig.Auth.RefreshAsync()).Success);

        await rig.SignedInAsync();
        var session = rig.Session;

        // The token URL is a hidden string, blank here: the request never leaves the client.
        await Assert.ThrowsAsync<InvalidOperationException>(() => rig.Auth.RefreshAsync());
        Assert.Same(session, rig.Session);
    }
}
