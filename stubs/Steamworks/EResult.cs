// Stand-in for Steamworks.NET: EResult.
namespace Steamworks;

/// <summary>
/// Steamworks.NET has more values.
/// </summary>
public enum EResult
{
	k_EResultOK = 1,
	k_EResultFail = 2,
	k_EResultNoConnection = 3,
	k_EResultInvalidParam = 8,
	k_EResultAccessDenied = 15,
	k_EResultTimeout = 16,
	k_EResultLimitExceeded = 25,
}
