using AuthClient;
using Xunit;

namespace DordeZo.Tests.Auth;

public class DeviceFingerprintTests
{
    [Fact]
    public void DeviceInfoIsStableAcrossCalls()
    {
        var first = DeviceFingerprint.GetDeviceInfo();

        Assert.Equal(first, DeviceFingerprint.GetDeviceInfo());
        Assert.False(string.IsNullOrEmpty(first.DeviceId));
        Assert.Matches("^[0-9A-F]{64}$", first.Fingerprint);
    }

    [Fact]
    public void HashDependsOnBothPartsKeptApart()
    {
        var hash = DeviceFingerprint.ComputeHash("uid1", "fp");

        Assert.Matches("^[0-9A-F]{64}$", hash);
        Assert.Equal(hash, DeviceFingerprint.ComputeHash("uid1", "fp"));
        Assert.NotEqual(hash, DeviceFingerprint.ComputeHash("uid1", "fq"));
        Assert.NotEqual(DeviceFingerprint.ComputeHash("ab", "c"), DeviceFingerprint.ComputeHash("a", "bc"));
        Assert.Throws<ArgumentException>(() => DeviceFingerprint.ComputeHash("uid1", ""));
    }
}
