// Stand-in for the sign-in and billing service AuthManager talks to: the identity accounts API
// (password sign-in, lookup, update), the token endpoint (refresh), the access-token callables
// (token-generate, token-get, token-revoke), the billing API (consume-credit, credit-status,
// refund-credit) and each user's profile document (GET and PATCH on a path ending in the uid),
// which carries the credit balance. It is an HttpMessageHandler, handed to AuthManager through its HttpClient, and
// answers every request from its in-memory accounts, tokens and spends. It answers unpaid and
// unentitled: credits start at 0 and no account has admin or master access; only a test's own
// call to SetCredits or GrantAdmin changes that. Wrong passwords, unknown or expired tokens get
// the service's error answers.
using System.Buffers.Text;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace Stubs;

public sealed class AuthServiceHandler : HttpMessageHandler
{
    private const string Refunded = "refunded";

    private sealed class Account
    {
        public required string Uid, Email, Password;
        public string? DisplayName;
        public int Credits;
        public bool Admin, Master;
        public readonly JsonObject Fields = new();
    }

    private sealed record Spend(string Id, Account Owner, int Amount)
    {
        public required string Status { get; set; }
    }

    private sealed record Grant(string Id, string Jwt, Account Owner, DateTimeOffset ExpiresAt, bool SingleUse, int? MaxUses)
    {
        public bool Revoked { get; set; }
    }

    private readonly List<Account> accounts = new();
    private readonly Dictionary<string, (Account Owner, DateTimeOffset Expires)> idTokens = new();
    private readonly Dictionary<string, Account> refreshTokens = new();
    private readonly Dictionary<string, Spend> spends = new();
    private readonly List<Grant> grants = new();
    private readonly byte[] signingKey = RandomNumberGenerator.GetBytes(32);
    private TimeSpan clockOffset;

    /// <summary>How long an ID token from a sign-in or refresh lasts.</summary>
    public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);

    /// <summary>The status word this service gives a spend it has settled.</summary>
    public string ConfirmedStatus { get; set; } = "confirmed";

    private DateTimeOffset Now => DateTimeOffset.UtcNow + clockOffset;

    // ==================== Test controls ====================

    public void AddAccount(string email, string password, string? displayName = null)
    {
        lock (accounts)
            accounts.Add(new Account { Uid = $"uid{accounts.Count + 1}", Email = email, Password = password, DisplayName = displayName });
    }

    public void GrantAdmin(string email, bool master = false)
    {
        lock (accounts)
        {
            var account = Find(email);
            account.Admin = true;
            account.Master = master;
        }
    }

    public void SetCredits(string email, int credits)
    {
        lock (accounts)
            Find(email).Credits = credits;
    }

    /// <summary>An ID token for the account, as a sign-in in another client would hand it over.</summary>
    public string IssueIdToken(string email)
    {
        lock (accounts)
            return NewIdToken(Find(email), Now + TokenLifetime);
    }

    /// <summary>Moves the service's clock, so tokens issued before expire on its side.</summary>
    public void AdvanceClock(TimeSpan by)
    {
        lock (accounts)
            clockOffset += by;
    }

    private Account Find(string email) =>
        accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase))
        ?? throw new ArgumentException($"No account for {email}", nameof(email));

    // ==================== Requests ====================

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var body = request.Content is null ? "" : await request.Content.ReadAsStringAsync(cancellationToken);
        var bearer = request.Headers.Authorization is { Scheme: "Bearer" } auth ? auth.Parameter : null;
        var path = request.RequestUri!.AbsolutePath;
        var name = path[(path.LastIndexOf('/') + 1)..];
        lock (accounts)
        {
            if (accounts.Find(a => a.Uid == name) is { } owner)
                return Document(request.Method, request.Headers.Authorization?.Parameter, owner, body);
            return name switch
            {
                "accounts:signInWithPassword" => SignIn(JsonNode.Parse(body)!),
                "accounts:lookup" => Lookup(JsonNode.Parse(body)!),
                "accounts:update" => Update(JsonNode.Parse(body)!),
                "token" => Refresh(HttpUtility.ParseQueryString(body)),
                "token-generate" or "token-get" or "token-revoke" => Callable(name, bearer, JsonNode.Parse(body)?["data"]),
                "consume-credit" => Consume(bearer, JsonNode.Parse(body)!),
                "credit-status" => Status(bearer, HttpUtility.ParseQueryString(request.RequestUri.Query)["request_id"]),
                "refund-credit" => Refund(bearer, JsonNode.Parse(body)!),
                _ => Reply(HttpStatusCode.NotFound, new { error = "Not found" })
            };
        }
    }

    private HttpResponseMessage SignIn(JsonNode body)
    {
        var account = accounts.Find(a => string.Equals(a.Email, (string?)body["email"], StringComparison.OrdinalIgnoreCase));
        if (account is null)
            return IdentityError("EMAIL_NOT_FOUND");
        if (account.Password != (string?)body["password"])
            return IdentityError("INVALID_PASSWORD");
        var answer = Profile(account);
        AddTokens(answer, account);
        answer["registered"] = true;
        return Reply(HttpStatusCode.OK, answer);
    }

    private HttpResponseMessage Lookup(JsonNode body)
    {
        var account = Holder((string?)body["idToken"], out var error);
        if (account is null)
            return IdentityError(error);
        var user = Profile(account);
        user["emailVerified"] = false;
        if (account.Admin)
            user["customAttributes"] = JsonSerializer.Serialize(new { admin = true, master = account.Master });
        return Reply(HttpStatusCode.OK, new JsonObject { ["users"] = new JsonArray(user) });
    }

    private HttpResponseMessage Update(JsonNode body)
    {
        var account = Holder((string?)body["idToken"], out var error);
        if (account is null)
            return IdentityError(error);
        var email = (string?)body["email"];
        var password = (string?)body["password"];
        if (email is not null && accounts.Any(a => a != account && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase)))
            return IdentityError("EMAIL_EXISTS");
        if (password is { Length: < 6 })
            return IdentityError("WEAK_PASSWORD : Password should be at least 6 characters");

        account.Email = email ?? account.Email;
        account.Password = password ?? account.Password;
        account.DisplayName = (string?)body["displayName"] ?? account.DisplayName;
        var answer = Profile(account);
        if ((bool?)body["returnSecureToken"] == true)
            AddTokens(answer, account);
        return Reply(HttpStatusCode.OK, answer);
    }

    private HttpResponseMessage Refresh(System.Collections.Specialized.NameValueCollection form)
    {
        if (form["grant_type"] != "refresh_token")
            return IdentityError("INVALID_GRANT_TYPE");
        if (form["refresh_token"] is not { } refreshToken || !refreshTokens.TryGetValue(refreshToken, out var account))
            return IdentityError("INVALID_REFRESH_TOKEN");
        return Reply(HttpStatusCode.OK, new
        {
            expires_in = ((int)TokenLifetime.TotalSeconds).ToString(),
            token_type = "Bearer",
            refresh_token = refreshToken,
            id_token = NewIdToken(account, Now + TokenLifetime),
            user_id = account.Uid
        });
    }

    private HttpResponseMessage Callable(string name, string? bearer, JsonNode? data)
    {
        var account = Holder(bearer, out _);
        if (account is null)
            return CallableError(HttpStatusCode.Unauthorized, "UNAUTHENTICATED", "The request has no valid ID token.");

        if (name == "token-generate")
        {
            if (!account.Admin)
                return CallableError(HttpStatusCode.Forbidden, "PERMISSION_DENIED", "Access tokens need admin access.");
            var hours = (int?)data?["duration_hours"] ?? 1;
            var expires = Now.AddHours(hours);
            var grant = new Grant("at_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(),
                NewIdToken(account, expires), account, expires, (bool?)data?["single_use"] == true, (int?)data?["max_uses"]);
            grants.Add(grant);
            return Reply(HttpStatusCode.OK, new
            {
                result = new
                {
                    token = grant.Id, at_jwt_value = grant.Jwt, user_id = account.Uid, duration_hours = hours,
                    expires_at = expires.ToUnixTimeMilliseconds(), single_use = grant.SingleUse, max_uses = grant.MaxUses
                }
            });
        }

        if (name == "token-get")
        {
            var mine = grants.Where(g => g.Owner == account).ToList();
            JsonArray Group(Func<Grant, bool> which) => new(mine.Where(which).Select(g => (JsonNode)new JsonObject
            {
                ["token"] = g.Id, ["at_jwt_value"] = g.Jwt, ["is_valid"] = !g.Revoked && g.ExpiresAt > Now,
                ["single_use"] = g.SingleUse, ["expires_at"] = g.ExpiresAt.ToUnixTimeMilliseconds()
            }).ToArray());
            return Reply(HttpStatusCode.OK, new JsonObject
            {
                ["result"] = new JsonObject
                {
                    ["user_id"] = account.Uid,
                    ["active"] = Group(g => !g.Revoked && g.ExpiresAt > Now),
                    ["expired"] = Group(g => !g.Revoked && g.ExpiresAt <= Now),
                    ["revoked"] = Group(g => g.Revoked)
                }
            });
        }

        var revoked = grants.Find(g => g.Owner == account && g.Id == (string?)data?["token"]);
        if (revoked is null)
            return CallableError(HttpStatusCode.NotFound, "NOT_FOUND", "Token not found.");
        revoked.Revoked = true;
        idTokens.Remove(revoked.Jwt);
        return Reply(HttpStatusCode.OK, new { result = new { success = true, message = "Revoked" } });
    }

    private HttpResponseMessage Consume(string? bearer, JsonNode body)
    {
        var account = Holder(bearer, out var error);
        if (account is null)
            return Reply(HttpStatusCode.Unauthorized, new { error });
        var amount = (int?)body["amount"];
        if (string.IsNullOrEmpty((string?)body["action"]) || amount is not > 0)
            return Reply(HttpStatusCode.BadRequest, new { error = "An action and a positive amount are required." });
        if (account.Credits < amount)
            return Reply(HttpStatusCode.PaymentRequired, new { error = "Insufficient credits." });

        account.Credits -= amount.Value;
        var spend = new Spend("req_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(), account, amount.Value)
        {
            Status = ConfirmedStatus
        };
        spends[spend.Id] = spend;
        return Reply(HttpStatusCode.OK, new { request_id = spend.Id, status = spend.Status, balance = account.Credits });
    }

    private HttpResponseMessage Status(string? bearer, string? requestId)
    {
        var account = Holder(bearer, out var error);
        if (account is null)
            return Reply(HttpStatusCode.Unauthorized, new { error });
        if (requestId is null || !spends.TryGetValue(requestId, out var spend) || spend.Owner != account)
            return Reply(HttpStatusCode.NotFound, new { error = "Unknown request." });
        return Reply(HttpStatusCode.OK, new { request_id = spend.Id, status = spend.Status });
    }

    /// <summary>The spend to refund is named by its request id, sent as "request_id".</summary>
    private HttpResponseMessage Refund(string? bearer, JsonNode body)
    {
        var account = Holder(bearer, out var error);
        if (account is null)
            return Reply(HttpStatusCode.Unauthorized, new { error });
        if ((string?)body["request_id"] is not { } requestId || !spends.TryGetValue(requestId, out var spend) || spend.Owner != account)
            return Reply(HttpStatusCode.NotFound, new { error = "Unknown request." });
        if (spend.Status == Refunded)
            return Reply(HttpStatusCode.Conflict, new { error = "Already refunded." });

        spend.Status = Refunded;
        account.Credits += spend.Amount;
        return Reply(HttpStatusCode.OK, new { request_id = spend.Id, status = spend.Status, balance = account.Credits });
    }

    /// <summary>
    /// The user's profile document, readable and writable by its own user only: the credit balance
    /// and the fields patched into it, each typed as the document API types them.
    /// </summary>
    private HttpResponseMessage Document(HttpMethod method, string? idToken, Account owner, string body)
    {
        var account = Holder(idToken, out var error);
        if (account != owner)
            return Reply(account is null ? HttpStatusCode.Unauthorized : HttpStatusCode.Forbidden, new { error = new { message = error } });
        if (method == HttpMethod.Patch)
            foreach (var (field, value) in JsonNode.Parse(body)?["fields"]?.AsObject() ?? new JsonObject())
                account.Fields[field] = value?.DeepClone();
        var fields = account.Fields.DeepClone().AsObject();
        fields["credits"] = new JsonObject { ["integerValue"] = account.Credits.ToString() };
        return Reply(HttpStatusCode.OK, new JsonObject { ["name"] = account.Uid, ["fields"] = fields });
    }

    // ==================== Tokens and answers ====================

    /// <summary>The account an ID token was issued for, while the token is live.</summary>
    private Account? Holder(string? idToken, out string error)
    {
        error = "INVALID_ID_TOKEN";
        if (idToken is null || !idTokens.TryGetValue(idToken, out var issued))
            return null;
        error = "TOKEN_EXPIRED";
        return issued.Expires > Now ? issued.Owner : null;
    }

    /// <summary>A signed JWT whose exp claim is the token's expiry.</summary>
    private string NewIdToken(Account account, DateTimeOffset expires)
    {
        var header = Base64Url.EncodeToString("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"u8);
        var payload = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new
        {
            sub = account.Uid, email = account.Email, iat = Now.ToUnixTimeSeconds(), exp = expires.ToUnixTimeSeconds(), jti = Guid.NewGuid()
        }));
        var signature = Base64Url.EncodeToString(HMACSHA256.HashData(signingKey, Encoding.ASCII.GetBytes(header + "." + payload)));
        var token = $"{header}.{payload}.{signature}";
        idTokens[token] = (account, expires);
        return token;
    }

    private JsonObject Profile(Account account) => new()
    {
        ["localId"] = account.Uid, ["email"] = account.Email, ["displayName"] = account.DisplayName ?? ""
    };

    private void AddTokens(JsonObject answer, Account account)
    {
        var refreshToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        refreshTokens[refreshToken] = account;
        answer["idToken"] = NewIdToken(account, Now + TokenLifetime);
        answer["refreshToken"] = refreshToken;
        answer["expiresIn"] = ((int)TokenLifetime.TotalSeconds).ToString();
    }

    private static HttpResponseMessage IdentityError(string message) =>
        Reply(HttpStatusCode.BadRequest, new { error = new { code = 400, message } });

    private static HttpResponseMessage CallableError(HttpStatusCode code, string status, string message) =>
        Reply(code, new { error = new { message, status } });

    private static HttpResponseMessage Reply(HttpStatusCode code, object value) => new(code)
    {
        Content = new StringContent(value is JsonNode node ? node.ToJsonString() : JsonSerializer.Serialize(value), Encoding.UTF8, "application/json")
    };
}
