namespace DordeZo.Auth.Models;

/// <summary>
/// Outcome of a sign-in, restore or refresh: the session on success, the message otherwise.
/// </summary>
public sealed record AuthResult(
    bool Success,
    string? Error,
    UserSession? Session,
    bool IsNewDevice = false,
    bool IsAdminLogin = false)
{
    public static AuthResult Failure(string error) => new(false, error, null);

    public static AuthResult SuccessResult(UserSession session, bool isNewDevice = false, bool isAdminLogin = false) =>
        new(true, null, session, isNewDevice, isAdminLogin);
}
