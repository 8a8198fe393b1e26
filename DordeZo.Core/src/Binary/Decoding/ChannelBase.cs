namespace Binary.Decoding;

/// <summary>
/// A channel that carries traffic to the module, such as MessageTransport. It declares no members.
/// </summary>
public abstract class ChannelBase
{
}
