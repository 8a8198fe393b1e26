using System.Runtime.Versioning;


namespace DordeZo.Core.J2534;

/// <summary>
/// J2534 SCONFIG structure for configuration parameters
/// </summary>
public struct SConfig
{
    /// <summary>Configuration parameter ID</summary>
    public uint Parameter;
    
    /// <summary>Configuration parameter value</summary>
    public uint Value;

    /// <summary>
    /// Both values are stored as raw uint with no range check, so any parameter ID the adapter
    /// rejects is only reported by the native call.
    /// </summary>
    public SConfig(uint parameter, uint value)
    {
        Parameter = parameter;
        Value = value;
    }
}
