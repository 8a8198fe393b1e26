using System.Text;
using AuthClient;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace DordeZo.Tests.Auth;

public sealed class CredentialStoreTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("dordezo-store-").FullName;

    private ProtectedCredentialStore NewStore() => new(NullLogger<ProtectedCredentialStore>.Instance, folder);

    public void Dispose() => Directory.Delete(folder, recursive: true);

    [Fact]
    public void SavedValueIsStoredEncryptedAndReadBack()
    {
        NewStore().Save("refresh_token", "secret-value");

        var file = Assert.Single(Directory.GetFiles(folder));
        Assert.DoesNotContain("secret-value", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        var store = NewStore();
        Assert.True(store.Exists("refresh_token"));
        Assert.Equal("secret-value", store.Load("refresh_token"));

        store.Delete("refresh_token");
        Assert.False(store.Exists("refresh_token"));
        Assert.Null(store.Load("refresh_token"));
    }

    [Fact]
    public void LegacyFileNameIsMovedToTheHashedName()
    {
        NewStore().Save("user.key", "value");
        var hashed = Assert.Single(Directory.GetFiles(folder));
        var legacy = Path.Combine(folder, "user_key.cred");
        File.Move(hashed, legacy);

        Assert.Equal("value", NewStore().Load("user.key"));
        Assert.False(File.Exists(legacy));
        Assert.True(File.Exists(hashed));
    }

    [Fact]
    public void DamagedFileReadsAsNull()
    {
        var store = NewStore();
        store.Save("refresh_token", "secret-value");
        var file = Assert.Single(Directory.GetFiles(folder));
        var bytes = File.ReadAllBytes(file);
        bytes[^1] ^= 0xFF;
        File.WriteAllBytes(file, bytes);

        Assert.True(store.Exists("refresh_token"));
        Assert.Null(store.Load("refresh_token"));
    }
}
