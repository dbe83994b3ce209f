// Stand-in for Steamworks.NET: SteamUser, the signed-in user.
namespace Steamworks;

public static class SteamUser
{
	public static CSteamID GetSteamID() { return SteamStandIn.CurrentUser.SteamID; }
}
