using App.Strings;
using Binary.Decoding;
using Xunit;

namespace DordeZo.Tests.Core;

[Collection("StringCache")]
public class ConnectionOptionsValidatorTests : IDisposable
{
    // The messages are hidden strings: neutral tokens stand in for them (592 prefix, 593 separator,
    // 589-591 the missing Endpoint, Account and Token).
    private readonly string?[] saved = StringCache.CachedStrings[589..594];

    public ConnectionOptionsValidatorTests()
    {
        for (int i = 589; i < 594; i++)
            StringCache.CachedStrings[i] = "n" + i + ";";
    }

    public void Dispose() => saved.CopyTo(StringCache.CachedStrings, 589);

    [Fact]
    public void DefaultOptionsListEveryMissingFieldInOneFailure()
    {
        var result = new ConnectionOptionsValidator().Validate(null, new ConnectionOptions());

        Assert.Equal("n592;n589;n593;n590;n593;n591;", Assert.Single(result.Failures!));
    }

    [Theory]
    [InlineData("e", "a", "t", null)]
    [InlineData(" ", "a", "t", "n592;n589;")]
    [InlineData("e", "a", "\t", "n592;n591;")]
    public void WhitespaceCountsAsMissingAndOnlyThreeFieldsAreRequired(string endpoint, string account, string token, string? failure)
    {
        var options = new ConnectionOptions { Endpoint = endpoint, Account = account, Token = token, Region = " " };

        var result = new ConnectionOptionsValidator().Validate("any", options);

        Assert.Equal(failure, result.FailureMessage);
        Assert.Equal(failure == null, result.Succeeded);
    }
}

[Collection("StringCache")]
public class ChecksumOptionsValidatorTests
{
    // The supported names are hidden strings, so the set holds only the blank name.
    [Theory]
    [InlineData(null, true)]
    [InlineData(" ", true)]
    [InlineData("TwosComplement", false)]
    public void OnlyBlankAlgorithmNamePassesWhileSupportedNamesAreBlank(string? algorithm, bool succeeds)
    {
        var options = new ChecksumOptions();
        if (algorithm != null)
            options.Algorithm = algorithm;

        var result = new ChecksumOptionsValidator().Validate(null, options);

        Assert.Equal(succeeds, result.Succeeded);
        if (!succeeds)
            Assert.Equal(algorithm, Assert.Single(result.Failures!));
    }
}
