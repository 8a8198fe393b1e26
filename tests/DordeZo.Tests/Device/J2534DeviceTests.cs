using App.Strings;
using Archives;
using Binary.Decoding;
using Xunit;

namespace DordeZo.Tests.Device;

[Collection("StringCache")]
public class J2534DeviceTests : IDisposable
{
    // Stm32Token1..3 and Esp32Token1..3 in StringCache.Placeholder.cs, here given neutral tokens.
    private static readonly int[] Slots = [2167, 2168, 2169, 2126, 2127, 2128];
    private readonly string[] _saved = Slots.Select(i => StringCache.CachedStrings[i]).ToArray();

    public J2534DeviceTests()
    {
        string[] tokens = ["1111", "2222", "3333", "4444", "5555", "6666"];
        for (int i = 0; i < Slots.Length; i++)
            StringCache.CachedStrings[Slots[i]] = tokens[i];
    }

    public void Dispose()
    {
        for (int i = 0; i < Slots.Length; i++)
            StringCache.CachedStrings[Slots[i]] = _saved[i];
    }

    [Theory]
    [InlineData("FW 11.11 build 7", ChannelState.Stm32)]
    [InlineData("3333", ChannelState.Stm32)]
    [InlineData("v5-5-5-5", ChannelState.Esp32)]
    [InlineData("66667", ChannelState.Esp32)]
    [InlineData("1234", ChannelState.Unknown)]
    [InlineData("111", ChannelState.Unknown)]
    [InlineData(" ", ChannelState.Unknown)]
    [InlineData(null, ChannelState.Unknown)]
    public void ParseDeviceTypeMatchesTheFirstFourDigits(string? firmware, ChannelState expected)
    {
        Assert.Equal(expected, J2534Device.ParseDeviceType(firmware!));
    }

    [Theory]
    [InlineData(ReturnCode.InvalidMsg, 0x0A)]
    [InlineData(ReturnCode.BufferEmpty, 0x10)]
    [InlineData(ReturnCode.ChannelInUse, 0x14)]
    [InlineData(ReturnCode.NoFlowControl, 0x17)]
    public void ReturnCodesAreTheNativeStatusValues(ReturnCode code, uint native)
    {
        Assert.Equal(native, (uint)code);
    }
}
