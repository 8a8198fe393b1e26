// The host's part: it joins the libraries to the stand-ins in stubs/ (a simulated pass-thru adapter
// and the sign-in and billing service), as a program with a real adapter and service would join
// them to those.
using Archives;
using AuthClient;
using Binary.Decoding;
using DordeZo.Auth;
using DordeZo.Core.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Stubs;

using var logging = LoggerFactory.Create(builder => builder.AddSimpleConsole(o => o.SingleLine = true)
    .SetMinimumLevel(LogLevel.Error).AddFilter("J2534", LogLevel.Information));

// Core: read the module info through the traffic logger and a connection over the simulated adapter.
var adapter = new SimulatedAdapter();
adapter.Dids[0x90] = "1FTEW1EP5MFA12345"u8.ToArray();
adapter.Dids[0x99] = [0x24, 0x03, 0x15];
adapter.Dids[0xC0] = [0x00, 0x01, 0xE2, 0x40];
adapter.Dids[0xD0] = "AA"u8.ToArray();
var module = new ModuleDefinition("ECM", ProtocolId.Iso15765);
using (var connection = new AdapterConnectionManager(module, _ => new LoggingJ2534Interface(adapter, logging.CreateLogger("J2534"))))
{
    Console.WriteLine($"Connect: {(await connection.ConnectAsync("simulated")).Kind}");
    var info = new SampleModuleInfoService(logging.CreateLogger("ModuleInfo"))
        .ReadAllModuleInfo(connection.Interface!, connection.ChannelId, module.Protocol);
    foreach (var entry in info.Entries)
        Console.WriteLine($"  {entry.Label}: {entry.Value}");
}

if (args.Length > 0)
{
    ParsedRecord archive = ArchiveLoader.LoadArchive(args[0]);
    Console.WriteLine($"Archive {archive.Title}: container {archive.Description}, code {archive.GetFlag()}");
    foreach (var candidate in archive.Sections)
        Console.WriteLine($"  {candidate.GetCode()}: {candidate.GetName()} ({candidate.GetSize()} bytes)");
}

// Auth: a new account on the service is not entitled, so its sign-in is refused.
var service = new AuthServiceHandler();
service.AddAccount("operator@example.test", "operator-pass1");
var options = Options.Create(new AuthOptions { ApiKey = "example-key", ProjectId = "example", BillingV2Url = "https://billing.example.test/v2" });
using var auth = new AuthManager(options, new ProtectedCredentialStore(logging.CreateLogger<ProtectedCredentialStore>()),
    logging.CreateLogger<AuthManager>(), new HttpClient(service));
var login = await auth.LoginAsync("operator@example.test", "operator-pass1");
Console.WriteLine($"Sign-in: {(login.Success ? "signed in" : "refused")} {login.Error}");

Console.WriteLine("Credit costs:");
foreach (var action in CreditCosts.ListAllCosts().Keys)
    Console.WriteLine($"  {action}: {CreditCosts.GetCreditLabel(action)}");
