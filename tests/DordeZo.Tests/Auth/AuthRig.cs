using System.Net;
using App.Strings;
using AuthClient;
using DordeZo.Auth;
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs;
using Xunit;

namespace DordeZo.Tests.Auth;

/// <summary>
/// An AuthManager as a program builds it: a ProtectedCredentialStore in a temporary folder and an
/// HttpClient over the sign-in and billing stand-in, which holds one account, granted admin access
/// only when the test asks.
/// </summary>
internal sealed class AuthRig : IDisposable
{
    public const string Email = "ada@example.test";
    public const string Password = "first-pass1";

    public readonly AuthServiceHandler Service = new();
    public readonly AuthOptions Options = new() { ApiKey = "test-key", ProjectId = "demo", BillingV2Url = "https://billing.example.test/v2" };
    public readonly string Folder = Directory.CreateTempSubdirectory("dordezo-auth-").FullName;
    public readonly ProtectedCredentialStore Store;
    public readonly AuthManager Auth;

    public AuthRig(bool admin)
    {
        Service.AddAccount(Email, Password);
        if (admin)
            Service.GrantAdmin(Email);
        Store = new ProtectedCredentialStore(NullLogger<ProtectedCredentialStore>.Instance, Folder);
        Auth = NewManager();
    }

    /// <summary>Another manager over the same store and service, as after a restart.</summary>
    public AuthManager NewManager(HttpMessageHandler? service = null) =>
        new(Microsoft.Extensions.Options.Options.Create(Options), Store, NullLogger<AuthManager>.Instance,
            new HttpClient(service ?? Service, disposeHandler: false));

    public UserSession? Session => ((IAuthManager)Auth).CurrentSession;

    public async Task<AuthManager> SignedInAsync()
    {
        Assert.True((await Auth.LoginAsync(Email, Password)).Success);
        return Auth;
    }

    public void Dispose()
    {
        Auth.Dispose();
        Directory.Delete(Folder, recursive: true);
    }
}

/// <summary>
/// Hands requests on to the service, but answers the next request whose path ends in
/// <see cref="FailNext"/> with 503, as a server's transient failure.
/// </summary>
internal sealed class TransientFailureHandler(HttpMessageHandler service) : DelegatingHandler(service)
{
    public string? FailNext { get; set; }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (FailNext is null || !request.RequestUri!.AbsolutePath.EndsWith(FailNext))
            return base.SendAsync(request, cancellationToken);
        FailNext = null;
        return Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable));
    }
}

/// <summary>Puts neutral tokens into hidden-string slots for each test and restores the slots afterwards.</summary>
public abstract class NeutralTokenTests : IDisposable
{
    private readonly Dictionary<int, string> saved;

    protected NeutralTokenTests(Dictionary<int, string> tokens)
    {
        saved = tokens.Keys.ToDictionary(slot => slot, slot => StringCache.CachedStrings[slot]);
        foreach (var (slot, token) in tokens)
            StringCache.CachedStrings[slot] = token;
    }

    public void Dispose()
    {
        foreach (var (slot, value) in saved)
            StringCache.CachedStrings[slot] = value;
    }
}
