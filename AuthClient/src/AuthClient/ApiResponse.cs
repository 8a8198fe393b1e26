using System.Text.Json;

namespace AuthClient;

/// <summary>
/// Outcome of a callable function: its result on success, the error's message and code
/// otherwise. StatusCode is 0 when no answer came.
/// </summary>
internal sealed record ApiResponse(bool Success, JsonElement? Data, string? Error, string? Code, int StatusCode = 0);
