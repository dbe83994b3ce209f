// Stand-in for Steamworks.NET: EChatMemberStateChange.
namespace Steamworks;

/// <summary>
/// Steamworks.NET also has Banned.
/// </summary>
[System.Flags]
public enum EChatMemberStateChange
{
	k_EChatMemberStateChangeEntered = 0x01,
	k_EChatMemberStateChangeLeft = 0x02,
	k_EChatMemberStateChangeDisconnected = 0x04,
	k_EChatMemberStateChangeKicked = 0x08,
}
