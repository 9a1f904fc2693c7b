// Stand-in for Steamworks.NET's SteamUser and CSteamID (Steam client not available here): the local account id comes from STEAM_ID.
using System;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public static class SteamUser
    {
        public const ulong DefaultLocalId = 76561190000000001UL;

        public static CSteamID GetSteamID()
        {
            string value = Environment.GetEnvironmentVariable("STEAM_ID");
            return new CSteamID(ulong.TryParse(value, out ulong id) ? id : DefaultLocalId);
        }
    }
}
