using AuthClient;
using DordeZo.Auth;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace DordeZo.Tests.Auth;

public class CreditTests
{
    private static CreditGateway Gateway(AuthRig rig) => new(rig.Auth, NullLogger<CreditGateway>.Instance);

    [Fact]
    public async Task SpendsComeOutOfTheServiceBalanceAndRefundsReturnThem()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();
        Assert.Equal("Insufficient credits.", (await rig.Auth.SpendCreditsAsync(DordeZoActions.Analyze)).ErrorMessage);
        rig.Service.SetCredits(AuthRig.Email, 3);

        var spent = await rig.Auth.SpendCreditsAsync(DordeZoActions.Esp32Debug);
        Assert.True(spent.Success);
        Assert.False((await rig.Auth.SpendCreditsAsync(DordeZoActions.Esp32Debug)).Success);

        Assert.Equal((true, null), await rig.Auth.RefundCreditsAsync(spent.RequestId!));
        Assert.Equal((false, "Already refunded."), await rig.Auth.RefundCreditsAsync(spent.RequestId!));
        Assert.True((await rig.Auth.SpendCreditsAsync(DordeZoActions.Esp32Debug)).Success);
    }

    [Fact]
    public async Task RefundReturnsTheChargeItNamesEvenAfterATransientFailure()
    {
        using var rig = new AuthRig(admin: true);
        var flaky = new TransientFailureHandler(rig.Service);
        using var auth = rig.NewManager(flaky);
        Assert.True((await auth.LoginAsync(AuthRig.Email, AuthRig.Password)).Success);
        rig.Service.SetCredits(AuthRig.Email, 4);
        var first = (await auth.SpendCreditsAsync(DordeZoActions.Esp32Debug)).RequestId!;
        var second = (await auth.SpendCreditsAsync(DordeZoActions.Esp32Debug)).RequestId!;

        flaky.FailNext = "refund-credit";
        Assert.Equal((true, null), await new CreditGateway(auth, NullLogger<CreditGateway>.Instance).RefundCreditsAsync(first));

        Assert.Equal(CreditSpendStatuses.Refunded, await auth.GetCreditSpendStatusAsync(first));
        Assert.NotEqual(CreditSpendStatuses.Refunded, await auth.GetCreditSpendStatusAsync(second));
    }

    [Fact]
    public async Task SpendAndRefundRefusals()
    {
        using var rig = new AuthRig(admin: true);
        Assert.Equal("No active session found. Please activate the app.", (await rig.Auth.SpendCreditsAsync(DordeZoActions.Analyze)).ErrorMessage);
        Assert.Equal((false, "No active session found."), await rig.Auth.RefundCreditsAsync("req_1"));

        await rig.SignedInAsync();
        rig.Service.SetCredits(AuthRig.Email, 5);
        Assert.Equal("This action is not billed on this app.", (await rig.Auth.SpendCreditsAsync("Label_Checker_And_Swissdent")).ErrorMessage);
        Assert.Equal((false, "Unknown request."), await rig.Auth.RefundCreditsAsync("req_1"));
    }

    [Fact]
    public async Task SpendWithATokenTheServiceNoLongerAcceptsEndsTheSession()
    {
        using var rig = new AuthRig(admin: true);
        await rig.SignedInAsync();
        rig.Service.SetCredits(AuthRig.Email, 5);
        rig.Service.AdvanceClock(TimeSpan.FromHours(2));

        var result = await rig.Auth.SpendCreditsAsync(DordeZoActions.Analyze);

        Assert.Equal("Session expired. Please log in again.", result.ErrorMessage);
        Assert.False(rig.Auth.HasSession);
    }

    [Theory]
    [InlineData(DordeZoActions.Esp32Debug, null, 2)]
    [InlineData("unpriced", "3", 3)]
    [InlineData("unpriced", null, 1)]
    public async Task CheckUsesTheActionsPriceAndTheBalanceRead(string action, string? defaultCost, int cost)
    {
        using var rig = new AuthRig(admin: true);
        Assert.Null(await rig.Auth.GetCreditsAsync());
        await rig.SignedInAsync();
        if (defaultCost is not null)
            rig.Options.Settings["default_credit_cost"] = defaultCost;
        rig.Service.SetCredits(AuthRig.Email, 5);

        // The balance is read from the user's profile, whose path is a hidden string: blank here, it reads 0.
        Assert.Equal(0, await rig.Auth.GetCreditsAsync(forceRefresh: true));
        Assert.Equal((false, 0, cost), await rig.Auth.CheckCreditForActionAsync(action));
    }

    [Fact]
    public async Task GatewaySpendsWaitsAndRefunds()
    {
        using var rig = new AuthRig(admin: true);
        var gateway = Gateway(rig);
        Assert.Equal((false, "Please log in to use DordeZo Cloud AI features."), await gateway.CheckCreditAsync(DordeZoActions.Esp32Debug));
        await rig.SignedInAsync();
        Assert.Equal((false, "Insufficient credits. This action costs 2 AI credits. Your balance: 0"),
            await gateway.CheckCreditAsync(DordeZoActions.Esp32Debug));
        rig.Service.SetCredits(AuthRig.Email, 2);

        var (spent, requestId, _) = await gateway.SpendCreditsAsync(DordeZoActions.Esp32Debug);
        Assert.True(spent);
        // The service's confirmed spend is not recognised: the confirmed status word is a blank hidden string.
        Assert.Null(await gateway.WaitForStatusAsync(requestId!, 2, 10));
        Assert.Equal((true, null), await gateway.RefundCreditsAsync(requestId!));
        Assert.Equal(CreditSpendStatuses.Refunded, await gateway.WaitForStatusAsync(requestId!, 2, 10));
    }

    [Theory]
    [InlineData(false, DordeZoActions.Esp32Debug, "Please log in to use DordeZo Cloud AI features.")]
    [InlineData(true, DordeZoActions.Esp32Debug, "Insufficient credits. This action costs 2 AI credits. Your balance: 0")]
    [InlineData(true, "nope", "Unknown credit action key 'nope'.")]
    public async Task ExecuteWithCreditsRefusesWithoutRunningTheOperation(bool signedIn, string action, string message)
    {
        using var rig = new AuthRig(admin: true);
        if (signedIn)
            await rig.SignedInAsync();
        var service = new CreditService(Gateway(rig), NullLogger<CreditService>.Instance);
        var ran = false;

        var result = await service.ExecuteWithCreditsAsync(action, _ => Task.FromResult(ran = true));

        Assert.Equal(new CreditResult(false, message, null), result);
        Assert.False(ran);
    }

    [Theory]
    [InlineData("esp32_debug", "2 CR", "Debug [2 CR]")]
    [InlineData("ANALYZE", "1 CR", "Debug [1 CR]")]
    [InlineData("nope", "", "Debug")]
    public void CostLabelsFollowThePriceTable(string action, string label, string decorated)
    {
        Assert.Equal(label, CreditCosts.GetCreditLabel(action));
        Assert.Equal(decorated, CreditGateway.DecorateLabel("Debug", action));
        Assert.Equal(CreditCosts.GetActionCost(action), CreditGateway.GetCost(action));
        Assert.Equal(21, CreditCosts.ListAllCosts().Count);
    }
}

/// <summary>
/// The balance comes from the user's profile document and a spend counts as settled by a status
/// word, all hidden strings: these tests put neutral tokens into their slots (the document URL
/// parts, the authorization scheme and the confirmed status) and restore them afterwards.
/// </summary>
[Collection("StringCache")]
public class CreditServiceTests() : NeutralTokenTests(Tokens)
{
    private static readonly Dictionary<int, string> Tokens = new()
    {
        [112] = "https://n112.test/", [113] = "n113/", [114] = "/n114/", [2180] = "n2180/", [2214] = "n2214", [2114] = "n2114"
    };

    [Theory]
    [InlineData(true, 3)]
    [InlineData(false, 5)]
    public async Task ExecuteWithCreditsSpendsConfirmsRunsAndRefundsOnFailure(bool succeeds, int balanceAfter)
    {
        using var rig = new AuthRig(admin: true);
        rig.Service.ConfirmedStatus = "n2114";
        await rig.SignedInAsync();
        rig.Service.SetCredits(AuthRig.Email, 5);
        Assert.Equal(5, await rig.Auth.GetCreditsAsync(forceRefresh: true));
        var service = new CreditService(new CreditGateway(rig.Auth, NullLogger<CreditGateway>.Instance), NullLogger<CreditService>.Instance);
        var ran = false;

        var result = await service.ExecuteWithCreditsAsync(DordeZoActions.Esp32Debug, _ =>
        {
            ran = true;
            return Task.FromResult(succeeds);
        });

        Assert.True(ran);
        Assert.Equal(succeeds, result.Succeeded);
        Assert.StartsWith("req_", result.TransactionId);
        Assert.Equal(balanceAfter, await rig.Auth.GetCreditsAsync(forceRefresh: true));
    }
}
