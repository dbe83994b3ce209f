/*
 * Contract for an object that handles Steamworks callbacks for lobbies, invites, favorites and
 * peer-to-peer sessions. Each method receives the Steam callback struct, and some also receive
 * extra result arguments.
 */
using Steamworks;
using UnityEngine;

public interface INetworkReceiver
{
	void OnFavoritesListChanged(FavoritesListChanged_t pCallback);

	void OnLobbyInvite(LobbyInvite_t pCallback);

	/// <summary>
	/// The enter response is passed separately so the receiver can tell a successful lobby entry
	/// from a refused one.
	/// </summary>
	void OnLobbyEnter(LobbyEnter_t pCallback, EChatRoomEnterResponse enterStatus);

	void OnLobbyDataUpdate(LobbyDataUpdate_t pCallback);

	void OnLobbyChatUpdate(LobbyChatUpdate_t pCallback);

	void OnLobbyChatMsg(LobbyChatMsg_t pCallback);

	void OnLobbyGameCreated(LobbyGameCreated_t pCallback);

	/// <summary>
	/// bIOFailure follows the Steamworks call-result convention: when true, the struct's contents
	/// should not be relied on.
	/// </summary>
	void OnLobbyMatchList(LobbyMatchList_t pCallback, bool bIOFailure);

	void OnLobbyKicked(LobbyKicked_t pCallback);

	/// <summary>
	/// Also receives the call-result I/O failure flag alongside the created lobby struct.
	/// </summary>
	void OnLobbyCreated(LobbyCreated_t pCallback, bool bIOFailure);

	void OnFavoritesListAccountsUpdated(FavoritesListAccountsUpdated_t pCallback);

	void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t pCallback);

	void OnP2PSessionRequest(P2PSessionRequest_t pCallback);

	void OnP2PSessionConnectFail(P2PSessionConnectFail_t pCallback);
}
