// Stand-in for Steamworks.NET: FavoritesListAccountsUpdated_t, a callback.
namespace Steamworks;

public struct FavoritesListAccountsUpdated_t
{
}
