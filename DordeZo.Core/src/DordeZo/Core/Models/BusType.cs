/*
 * Names the two buses a connection can use: HsCan or SwCan.
 */
namespace DordeZo.Core.Models;

public enum BusType
{
    HsCan,
    SwCan
}
