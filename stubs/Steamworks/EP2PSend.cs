// Stand-in for Steamworks.NET: EP2PSend.
namespace Steamworks;

public enum EP2PSend
{
	k_EP2PSendUnreliable = 0,
	k_EP2PSendReliable = 2,
}
