/*
 * Holds the current AppSettings and saves, loads or resets them to defaults.
 */
namespace DordeZo.Core.Services;

using DordeZo.Core.Configuration;

public interface ISettingsService
{
    AppSettings Current { get; }
    void Save();
    void Load();
    void ResetDefaults();
}
