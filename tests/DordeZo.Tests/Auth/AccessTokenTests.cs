using Xunit;

namespace DordeZo.Tests.Auth;

public class AccessTokenTests
{
    [Fact]
    public async Task GeneratedTokenSignsInAsDelegateUntilRevoked()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        var (ok, token, _) = await rig.Auth.GenerateAccessTokenAsync(2, isSingleUse: true, maxUses: 3);

        Assert.True(ok);
        Assert.Equal((rig.Session!.Uid, 120, true), (token!.UserId, token.DurationMinutes, token.SingleUse));
        Assert.InRange(token.ExpiresAt!.Value, DateTime.Now.AddMinutes(115), DateTime.Now.AddMinutes(125));
        var listed = Assert.Single((await rig.Auth.ListAccessTokensAsync()).Tokens!);
        Assert.Equal((token.TokenId, false, true), (listed.TokenId, listed.IsInvalid, listed.SingleUse));
        using (var delegated = rig.NewManager())
            Assert.True((await delegated.LoginWithAccessTokenAsync(token.Code)).Success);

        Assert.Equal((true, null), await rig.Auth.RevokeAccessTokenAsync(token.TokenId));

        Assert.True(Assert.Single((await rig.Auth.ListAccessTokensAsync()).Tokens!).IsInvalid);
        using (var delegated = rig.NewManager())
            Assert.Equal("Invalid or expired ID token", (await delegated.LoginWithAccessTokenAsync(token.Code)).Error);
    }

    [Fact]
    public async Task DurationIsAtLeastOneHour()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        Assert.Equal(60, (await rig.Auth.GenerateAccessTokenAsync(0, isSingleUse: false)).Token!.DurationMinutes);
    }

    [Fact]
    public async Task RefusalsReachTheCallerAsMessages()
    {
        using var rig = new AuthRig(admin: true);
        Assert.Equal((false, null, "Not authenticated"), await rig.Auth.ListAccessTokensAsync());
        await rig.SignedInAsync();

        Assert.Equal((false, "Token not found."), await rig.Auth.RevokeAccessTokenAsync("at_none"));
        rig.Service.AdvanceClock(TimeSpan.FromHours(2));
        Assert.Equal("Session expired. Please log in again.", (await rig.Auth.GenerateAccessTokenAsync(1, false)).Error);
    }
}
