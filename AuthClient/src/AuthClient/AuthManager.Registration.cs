using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using App.Text;
using DordeZo.Auth;
using DordeZo.Auth.Models;
using Microsoft.Extensions.Logging;

namespace AuthClient;

public sealed partial class AuthManager : IAuthManager, IDisposable
{
    /// <summary>Applies a transformation to the current session while holding the session gate.</summary>
    /// <param name="transform">Produces the new session from the current one.</param>
    /// <param name="token">Cancellation.</param>
    private async Task UpdateSessionAsync(Func<UserSession, UserSession> transform, CancellationToken token)
    {
        await gate.WaitAsync(token);
        try
        {
            if (CurrentSession != null)
            {
                CurrentSession = transform(CurrentSession);
            }
        }
        finally
        {
            gate.Release();
        }
    }

    /// <summary>Reauthenticates the session, then stores the user name on the server and in the session.</summary>
    /// <param name="username">User name to store.</param>
    /// <param name="credential">Credential used to reauthenticate.</param>
    /// <param name="ct">Cancellation.</param>
    public async Task<(bool Success, string? Message)> ReauthenticateAndUpdateTokensAsync(
        string username,
        string credential,
        CancellationToken ct)
    {
        var session = await GetSessionAsync(ct);
        if (session == null) { return (false, AuthStrings.NotSignedIn()); }

        var (reauthenticated, reauthMessage) = await ReauthenticateAsync(credential, ct);
        if (!reauthenticated)
        {
            return (false, reauthMessage);
        }

        session = await GetSessionAsync(ct);
        if (session == null) { return (false, AuthStrings.NotSignedIn()); }

        try
        {
            var customAssertion = await PostFunctionAsync(
                AuthStrings.TokenFunctionUrl(),
                new TokenRequest<string, string, bool>(session.IdToken, username, true),
                ct);

            if (customAssertion == null) { return (false, AuthStrings.InvalidSignInResponse()); }

            await PatchUserFieldAsync(AuthStrings.UsersPathPrefix() + session.Uid, AuthStrings.UsernameField(), username, ct);

            await UpdateSessionAsync(current => current with { Username = username }, ct);

            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "ReauthenticateAndUpdateTokensAsync failed");
            return (false, GetFirebaseError(ex));
        }
    }

    /// <summary>Stores the e-mail and a salted hash of the password in the signed-in user's record and session.</summary>
    /// <param name="email">E-mail address to store.</param>
    /// <param name="password">Password to store.</param>
    /// <param name="ct">Cancellation.</param>
    public async Task<(bool Success, string? Message)> RegisterAsync(
        string email,
        string password,
        CancellationToken ct)
    {
        var session = await GetSessionAsync(ct);
        if (session == null) { return (false, AuthStrings.NotSignedIn()); }

        try
        {
            // The password itself is never kept: PBKDF2-SHA256 under a random salt, as "salt:hash" in Base64.
            var salt = RandomNumberGenerator.GetBytes(16);
            var passwordHash = $"{Convert.ToBase64String(salt)}:{Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt, 600_000, HashAlgorithmName.SHA256, 32))}";
            var fields = new Dictionary<string, object>
            {
                [AuthStrings.EmailField()] = new JsonValue<string>(email),
                [AuthStrings.PasswordField()] = new JsonValue<string>(passwordHash),
            };

            await PatchUserAsync(AuthStrings.UsersPathPrefix() + session.Uid, fields, AuthStrings.RegisterUpdateMask(), ct);

            await UpdateSessionAsync(current => current with { Email = email, Password = passwordHash }, ct);

            return (true, null);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, AuthStrings.RegisterFailedLog());
            return (false, GetFirebaseError(ex));
        }
    }
}
