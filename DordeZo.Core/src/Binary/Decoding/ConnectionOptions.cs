/*
 * Holds connection settings and checks them through the options validation hook. Only Endpoint,
 * Account and Token must contain non-whitespace text. Region, Profile and Scope are never checked
 * and pass with whatever they hold.
 */
using App.Strings;
using Microsoft.Extensions.Options;


namespace Binary.Decoding;

public sealed class ConnectionOptions
{
    public string Endpoint { get; set; } = StringCache.CachedString583();
    public string Account { get; set; } = StringCache.CachedString583();
    public string Token { get; set; } = StringCache.CachedString583();
    public string Region { get; set; } = StringCache.CachedString583();
    public string Profile { get; set; } = StringCache.CachedString583();
    public string Scope { get; set; } = StringCache.CachedString583();
}

public sealed class ConnectionOptionsValidator : IValidateOptions<ConnectionOptions>
{
    public ValidateOptionsResult Validate(string? name, ConnectionOptions options)
    {
        var errors = new List<string>();

        if (string.IsNullOrWhiteSpace(options.Endpoint))
        {
            errors.Add(StringCache.CachedString589());
        }
        if (string.IsNullOrWhiteSpace(options.Account))
        {
            errors.Add(StringCache.CachedString590());
        }
        if (string.IsNullOrWhiteSpace(options.Token))
        {
            errors.Add(StringCache.CachedString591());
        }

        // Every failed check is collected before returning. The single failure message therefore
        // names all missing fields, joined by a separator after a fixed prefix, instead of
        // stopping at the first.
        return errors.Count == 0
            ? ValidateOptionsResult.Success
            : ValidateOptionsResult.Fail(StringCache.CachedString592() + string.Join(StringCache.CachedString593(), errors));
    }
}
