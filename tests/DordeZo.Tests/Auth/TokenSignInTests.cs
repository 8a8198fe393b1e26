using DordeZo.Auth.Models;
using Xunit;

namespace DordeZo.Tests.Auth;

public class TokenSignInTests
{
    [Fact]
    public async Task IdTokenSignInGivesDelegateSession()
    {
        using var rig = new AuthRig(admin: true);
        var raised = 0;
        rig.Auth.AddSessionChangedHandler((_, _) => raised++);

        var result = await rig.Auth.LoginWithAccessTokenAsync(rig.Service.IssueIdToken(AuthRig.Email));

        Assert.True(result.Success);
        Assert.True(result.IsAdminLogin);
        Assert.Equal(AuthRig.Email, result.Session!.Email);
        Assert.Equal(SessionMode.Delegate, rig.Auth.CurrentMode);
        Assert.Equal(1, raised);
        // The account lookup hands over no refresh token, so nothing is stored.
        Assert.False(result.IsNewDevice);
        Assert.False(rig.Auth.HasSavedSession);
    }

    [Theory]
    [InlineData(true, false, "Invalid or expired ID token")]
    [InlineData(false, true, "No admin access for this account")]
    public async Task RefusedTokenLeavesNoSession(bool admin, bool issued, string error)
    {
        using var rig = new AuthRig(admin);

        var result = await rig.Auth.LoginWithAccessTokenAsync(issued ? rig.Service.IssueIdToken(AuthRig.Email) : "not-a-token");

        Assert.Equal(error, result.Error);
        Assert.False(rig.Auth.HasSession);
    }
}
