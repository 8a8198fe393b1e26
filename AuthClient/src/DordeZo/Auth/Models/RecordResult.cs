namespace DordeZo.Auth.Models;

/// <summary>
/// A record returned by a record lookup.
/// </summary>
/// <param name="Email">The email address the record holds.</param>
public sealed record RecordResult(string Email);
