using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Binary.Decoding;


namespace DordeZo.Core.J2534;

/// <summary>
/// J2534 PASS-THRU MESSAGE structure (corresponds to J2534 API v04.04 spec).
/// Used to send/receive data on J2534 API.
/// </summary>
public struct PassThruMsg

{
    /// <summary>
    /// Indicates the protocol for this message. Valid protocol parameters specified in Section 3.2.2.
    /// </summary>
    public uint ProtocolId;
    
    /// <summary>
    ///  Device-to-host only. Normal receipt of network data has no flag set; all other bits are informational 
    /// and indicate some event that can be useful to know about, but does not indicate invalid message data.
    /// Refer to Section 3.2.1 for valid flags.
    /// </summary>
    public uint RxStatus;
    
    /// <summary>
    /// Host-to-devic only. No flags are ever set in usual cases (zero). 
    /// These flags configure special handling of outgoing host-to-device messages. Refer to Section 3.2.4 for valid flags.
    /// </summary>
    public uint TxFlags;

    /// <summary>
    /// Receive Only. Indicates the relative time of reception.
    /// </summary>
    public uint Timestamp;

    /// <summary>
    /// Total size of Data in bytes.
    /// </summary>
    public uint DataSize;

    /// <summary>
    /// Index (starting from 0) in Data where the extra data is
    /// located (e.g., the CAN ID if a CAN ID is present). 
    /// </summary>
    public uint ExtraDataIndex;
    
    /// <summary>
    /// 4128 bytes is the maximum size for a J2534 message.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4128)]
    public byte[] Data;
    
    /// <summary>
    /// Data must be allocated at exactly 4128 bytes, because ByValArray marshalling copies
    /// SizeConst bytes inline; a default struct leaves Data null and cannot be marshalled.
    /// </summary>
    public static PassThruMsg Create() => new()
    {
        Data = new byte[4128]
    };
    
    /// <summary>
    /// Casts the enums to the raw uint fields the native layout expects; DataSize stays 0, so
    /// callers must set it after filling Data.
    /// </summary>
    public static PassThruMsg Create(ProtocolId protocol, TxFlags txFlags) => new()
    {
        ProtocolId = (uint)protocol,
        TxFlags = (uint)txFlags,
        Data = new byte[4128]
    };
}
