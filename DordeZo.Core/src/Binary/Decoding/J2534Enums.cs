namespace Binary.Decoding;

/// <summary>
/// State of a J2534 channel.
/// </summary>
public enum ChannelState
{
    /// <summary>
    /// Faulted is a distinct state from Idle. Do not treat a faulted channel as simply inactive.
    /// </summary>
    Idle = 0,
    Active = 1,
    Faulted = 2,
    /// <summary>
    /// The adapter kinds J2534Device tells apart from the firmware string it reads on Open.
    /// </summary>
    Unknown = 3,
    Stm32 = 4,
    Esp32 = 5,
}

/// <summary>
/// J2534 Protocol ID. Identifies the automotive communication protocol
/// for PassThruConnect and message structures.
/// </summary>
public enum ProtocolId : uint
{
    /// <summary>
    /// Values are J2534 protocol ids passed unchanged to the native API. Never renumber them.
    /// </summary>
    J1850Vpw = 0x01,
    J1850Pwm = 0x02,
    Iso9141 = 0x03,
    Iso14230 = 0x04,
    Can = 0x05,
    Iso15765 = 0x06,
    SciAEngine = 0x07,
    SciATrans = 0x08,
    SciBEngine = 0x09,
    SciBTrans = 0x0A,
    /// <summary>
    /// Ids from 0x8000 upward are extension protocol ids and sit outside the base range of 0x01 to
    /// 0x0A.
    /// </summary>
    CanPs = 0x8005,
    Iso15765Ps = 0x8007,
    Iso9141Ps = 0x8008,
    Iso14230Ps = 0x8009,
    CanFd = 0x9480,
    CanFdPs = 0x9481,
    Iso15765Fd = 0x94FF,
    SwCanIso15765 = 0x9560,
    SwCan = 0x9561,
    Ethernet = 0x95DF,
}

/// <summary>
/// Message flags for message transmission and filtering.
/// </summary>
[Flags]
public enum TxFlags : uint
{
    /// <summary>
    /// Bit flags, combined with |. Each value is a single bit, for example 0x40 | 0x400 = 0x440.
    /// </summary>
    None = 0,
    CanExtendedId = 0x00000040,
    AddressExtended = 0x00000080,
    Ccitt = 0x00000100,
    TxRaw = 0x00000200,
    NoEcho = 0x00000400,
    InterlockedWait = 0x00400000,
    Tx4Bit = 0x00800000,
    /// <summary>
    /// J2534 ISO15765_FRAME_PAD: pads ISO 15765 frames to eight bytes. It is the same bit as
    /// CanExtendedId.
    /// </summary>
    Iso15765FramePad = 0x00000040,
}

/// <summary>
/// Status flags reported on received messages.
/// </summary>
[Flags]
public enum RxStatusFlags : uint
{
    /// <summary>
    /// Received flags may combine, so test bits with HasFlag or &amp; rather than equality.
    /// </summary>
    None = 0,
    RxBreak = 0x00000001,
    TxDone = 0x00000002,
    PeriodicTxDone = 0x00000004,
    TxIndication = 0x00000008,
    StartOfMessage = 0x00000010,
    ElementError = 0x00000020,
    DataError = 0x00000080,
    Iso15765PaddingError = 0x00000040,
}

/// <summary>
/// Status of an operation.
/// </summary>
public enum OperationStatus
{
    Success = 0,
    Pending = 1,
    Failed = 2,
}

/// <summary>
/// Message filter types for J2534 filter configuration.
/// </summary>
public enum FilterKind
{
    Pass = 0,
    Block = 1,
    FlowControl = 2,
}

/// <summary>
/// Result codes returned by J2534 API functions.
/// NoError indicates success.
/// </summary>
public enum ReturnCode : uint
{
    /// <summary>
    /// Codes are the native J2534 status values, sent and compared as numbers. Keep every value
    /// unchanged.
    /// </summary>
    NoError = 0,
    NotSupported = 1,
    InvalidChannelId = 2,
    InvalidProtocolId = 3,
    NullParameter = 4,
    InvalidIoctlValue = 5,
    InvalidFlags = 6,
    Failed = 7,
    DeviceNotConnected = 8,
    Timeout = 9,
    InvalidMsg = 10,
    InvalidTimeInterval = 11,
    ExceededLimit = 12,
    InvalidMsgId = 13,
    InvalidErrorId = 14,
    BufferEmpty = 16,
    BufferFull = 17,
    BufferOverflow = 18,
    PinInvalid = 19,
    ChannelInUse = 20,
    MsgProtocolId = 21,
    InvalidFilterId = 22,
    NoFlowControl = 23,
    NoFlowControlFilter = 23,
    NotUnique = 24,
    InvalidBaudRate = 25,
    InvalidDeviceId = 26,
}

/// <summary>
/// J2534 ioctl ids, passed unchanged to the native PassThruIoctl.
/// </summary>
public enum IoctlId : uint
{
    GET_CONFIG = 0x01,
    SET_CONFIG = 0x02,
    READ_VBATT = 0x03,
    CLEAR_TX_BUFFER = 0x07,
    CLEAR_RX_BUFFER = 0x08,
    CLEAR_PERIODIC_MSGS = 0x09,
    CLEAR_MSG_FILTERS = 0x0A,
}

/// <summary>
/// Configuration parameters set through IoctlSetConfig.
/// </summary>
public enum ConfigParameter : uint
{
    /// <summary>
    /// J2534 P1_MAX: the longest gap between the bytes of a module's reply.
    /// </summary>
    P1Max = 0x07,
}

public static class ConfigParameterExtensions
{
    /// <summary>
    /// The sources hold no per-device parameter table, so every device type takes the J2534 id.
    /// </summary>
    public static uint ToNativeParameter(this ConfigParameter parameter, ChannelState deviceType) => (uint)parameter;
}

/// <summary>
/// Pin settings.
/// </summary>
public enum PinSetting : uint
{
    /// <summary>
    /// PinOff and PinOn differ only in bit 0, 0x00070000 against 0x00070001.
    /// </summary>
    PinOff = 0x00070000,
    PinOn = 0x00070001,
    Ground = 0x00000001,
}
