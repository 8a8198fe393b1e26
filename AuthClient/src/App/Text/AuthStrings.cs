using App.Strings;

namespace App.Text
{
    /// <summary>
    /// The auth client's name for the hidden string table: its accessors are StringCache's own.
    /// </summary>
    internal class AuthStrings : StringCache
    {
    }
}
