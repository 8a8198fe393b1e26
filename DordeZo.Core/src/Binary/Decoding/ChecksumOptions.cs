using System;
using System.Collections.Generic;
using App.Strings;
using Microsoft.Extensions.Options;

namespace Binary.Decoding;

/// <summary>
/// Checksum options. The algorithm name must be one of the supported set checked by
/// <see cref="ChecksumOptionsValidator"/>.
/// </summary>
public sealed class ChecksumOptions
{
    public string Seed { get; set; } = StringCache.CachedString583();

    public string Algorithm { get; set; } = StringCache.cyv();
}

/// <summary>
/// Surfaces misconfiguration at app startup rather than letting it surface mid-flash.
/// </summary>
public sealed class ChecksumOptionsValidator : IValidateOptions<ChecksumOptions>
{
    /// <summary>
    /// Names match case-insensitively, so a configured name passes in any letter case.
    /// </summary>
    private static readonly HashSet<string> SupportedAlgorithms = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        StringCache.cyv(), StringCache.cza(), StringCache.czb(),
    };

    public ValidateOptionsResult Validate(string? name, ChecksumOptions options)
    {
        var failures = new List<string>();

        // A blank or whitespace algorithm name passes without error; only a non-empty name outside
        // the supported set fails.
        if (!string.IsNullOrWhiteSpace(options.Algorithm)
            && !SupportedAlgorithms.Contains(options.Algorithm))
        {
            failures.Add(
                StringCache.cyw() + options.Algorithm + StringCache.cyx() +
                string.Join(StringCache.CachedString593(), SupportedAlgorithms));
        }

        // All failures are joined into one message, so startup reports every problem at once.
        return failures.Count > 0
            ? ValidateOptionsResult.Fail(StringCache.cyy() + string.Join(StringCache.cyz(), failures))
            : ValidateOptionsResult.Success;
    }
}
