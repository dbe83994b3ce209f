using System.Collections;
using Steamworks;
using UnityEngine;

/// <summary>
/// One opponent seat's "waiting for" line on the online select screen (PresentationManager's
/// presentationPanel[seat - 1]). It polls the lobby until the opponent's member data is complete,
/// then hands over to PresentationManager. waitingText should sit on a child object: hiding it
/// must not deactivate this panel, which runs the poll.
/// </summary>
public class PresentationPanel : MonoBehaviour
{
	const float PollInterval = 0.5f;

	public SpriteText waitingText;

	protected ulong opponentId;
	protected bool waiting;

	public void WaitForOpponentData(ulong steamId)
	{
		StopCoroutine("WaitForData");
		opponentId = steamId;
		waiting = true;
		if (waitingText.gameObject != gameObject)
			waitingText.gameObject.SetActive(true);
		string name = (Platform.Current as SteamPlatform).Network.GetFriendPersonaName(new CSteamID(steamId));
		waitingText.Text = "WAITING FOR " + (string.IsNullOrEmpty(name) ? "PLAYER" : name);
		StartCoroutine("WaitForData");
	}

	public void StopWaitingForOpponentData()
	{
		StopCoroutine("WaitForData");
		if (!waiting)
			return;
		waiting = false;
		Hide();
	}

	protected void Hide()
	{
		if (waitingText.gameObject != gameObject)
			waitingText.gameObject.SetActive(false);
	}

	protected IEnumerator WaitForData()
	{
		while (waiting)
		{
			if (!(Platform.Current as SteamPlatform).Network.IsLobbyValid())
			{
				waiting = false;
				Hide();
				yield break;
			}
			if (LobbyMembersManager.RefreshAndValidateLobbyMember(new CSteamID(opponentId)))
			{
				waiting = false;
				Hide();
				PresentationManager.Instance.OnOpponentDataReceived(opponentId);
				yield break;
			}
			yield return new WaitForSeconds(PollInterval);
		}
	}
}
