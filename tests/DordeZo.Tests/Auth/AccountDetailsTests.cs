using System.Text.Json.Nodes;
using App.Strings;
using Xunit;

namespace DordeZo.Tests.Auth;

public class AccountDetailsTests
{
    private const string NewEmail = "grace@example.test";

    [Fact]
    public async Task UpdateEmailMovesTheAccountToTheNewAddress()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        Assert.Equal((true, null), await rig.Auth.UpdateEmailAsync(NewEmail, AuthRig.Password));

        Assert.Equal(NewEmail, rig.Session!.Email);
        using var restarted = rig.NewManager();
        Assert.False((await restarted.LoginAsync(AuthRig.Email, AuthRig.Password)).Success);
        Assert.True((await restarted.LoginAsync(NewEmail, AuthRig.Password)).Success);
    }

    [Theory]
    [InlineData("wrong-pass1", NewEmail, "Current password is incorrect")]
    [InlineData(AuthRig.Password, "taken@example.test", "Update failed")]
    public async Task UpdateEmailRefusals(string password, string email, string error)
    {
        using var rig = new AuthRig(admin: true);
        rig.Service.AddAccount("taken@example.test", "other-pass1");
        await rig.SignedInAsync();

        Assert.Equal((false, error), await rig.Auth.UpdateEmailAsync(email, password));
        Assert.Equal(AuthRig.Email, rig.Session!.Email);
    }

    [Theory]
    [InlineData("Ada", "Lovelace", "Ada Lovelace")]
    [InlineData("Ada", "", "Ada")]
    public async Task UpdateProfileNamesRenamesTheAccount(string first, string last, string displayName)
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        Assert.Equal((true, null), await rig.Auth.UpdateProfileNamesAsync(first, last));

        using var other = rig.NewManager();
        var result = await other.LoginWithAccessTokenAsync(rig.Service.IssueIdToken(AuthRig.Email));
        Assert.Equal(displayName, result.Session!.DisplayName);
    }

    [Fact]
    public async Task ChangedPasswordIsTheOneReauthenticationAccepts()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        Assert.Equal((false, "Current password is incorrect"), await rig.Auth.ChangePasswordAsync("wrong-pass1", "second-pass2"));
        Assert.Equal((true, null), await rig.Auth.ChangePasswordAsync(AuthRig.Password, "second-pass2"));

        Assert.Equal((true, null), await rig.Auth.ReauthenticateAsync("second-pass2"));
        Assert.Equal((false, "Current password is incorrect"), await rig.Auth.ReauthenticateAsync(AuthRig.Password));
    }

    [Fact]
    public async Task AccountUpdatesAreRetriedAfterATransientFailure()
    {
        using var rig = new AuthRig(admin: true);
        var flaky = new TransientFailureHandler(rig.Service);
        using var auth = rig.NewManager(flaky);
        Assert.True((await auth.LoginAsync(AuthRig.Email, AuthRig.Password)).Success);

        flaky.FailNext = "accounts:update";
        Assert.Equal((true, null), await auth.UpdateEmailAsync(NewEmail, AuthRig.Password));
        flaky.FailNext = "accounts:update";
        Assert.Equal((true, null), await auth.UpdateProfileNamesAsync("Ada", "Lovelace"));
        flaky.FailNext = "accounts:update";
        Assert.Equal((true, null), await auth.ChangePasswordAsync(AuthRig.Password, "second-pass2"));

        Assert.Equal((true, null), await auth.ReauthenticateAsync("second-pass2"));
    }

    [Fact]
    public async Task AccountCallsNeedASession()
    {
        using var rig = new AuthRig(admin: true);
        var refused = (false, "Not authenticated");

        Assert.Equal(refused, await rig.Auth.UpdateEmailAsync(NewEmail, AuthRig.Password));
        Assert.Equal(refused, await rig.Auth.UpdateProfileNamesAsync("Ada", "Lovelace"));
        Assert.Equal(refused, await rig.Auth.ChangePasswordAsync(AuthRig.Password, "second-pass2"));
        Assert.Equal(refused, await rig.Auth.ReauthenticateAsync(AuthRig.Password));
    }
}

[Collection("StringCache")]
public class PasswordRuleTests
{
    [Theory]
    [InlineData("abc1", 107)]
    [InlineData("abcdefgh", 108)]
    [InlineData("12345678", 108)]
    public async Task WeakPasswordIsRefusedBeforeAnyRequest(string weak, int message)
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();
        var saved = (StringCache.CachedStrings[107], StringCache.CachedStrings[108]);
        (StringCache.CachedStrings[107], StringCache.CachedStrings[108]) = ("n107", "n108");
        try
        {
            // The current password is wrong too: a request would answer "Current password is incorrect".
            Assert.Equal((false, "n" + message), await rig.Auth.ChangePasswordAsync("wrong-pass1", weak));
        }
        finally
        {
            (StringCache.CachedStrings[107], StringCache.CachedStrings[108]) = saved;
        }
        Assert.Equal((true, null), await rig.Auth.ReauthenticateAsync(AuthRig.Password));
    }
}

/// <summary>
/// Registering writes the user's profile document, whose URL parts, authorization scheme and field
/// names are hidden strings: neutral tokens stand in their slots here and are restored afterwards.
/// </summary>
[Collection("StringCache")]
public class RegisterTests() : NeutralTokenTests(Tokens)
{
    private static readonly Dictionary<int, string> Tokens = new()
    {
        [112] = "https://n112.test/", [113] = "n113/", [114] = "/n114/", [2180] = "n2180/", [2214] = "n2214", [2123] = "n2123", [2148] = "n2148"
    };

    [Fact]
    public async Task RegisterKeepsOnlyASaltedHashOfThePassword()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();

        Assert.Equal((true, null), await rig.Auth.RegisterAsync("grace@example.test", "third-pass3", default));

        var session = rig.Session!;
        using var client = new HttpClient(rig.Service, disposeHandler: false);
        using var request = new HttpRequestMessage(HttpMethod.Get, "https://n112.test/n113/demo/n114/n2180/" + session.Uid);
        request.Headers.Authorization = new("Bearer", session.IdToken);
        var document = JsonNode.Parse(await (await client.SendAsync(request)).Content.ReadAsStringAsync())!;
        var stored = (string)document["fields"]!["n2148"]!["stringValue"]!;
        Assert.Equal(("grace@example.test", stored), (session.Email, session.Password));
        Assert.DoesNotContain("third-pass3", stored);
    }
}
