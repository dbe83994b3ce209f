/*
 * Routes avatar display requests to one panel per player slot, indexed directly by playerId, with
 * slot 0 as the local player and slots from 1 upward as the others. Callers reach it through the
 * static Instance set in Awake, so Awake must have run before any call, and an id outside
 * avatarPanel throws.
 */
using UnityEngine;

public class AvatarsManager : MonoBehaviour
{
	public static AvatarsManager Instance;
	
	public Color[] borderColor;
	public AvatarPanel[] avatarPanel;
    public Sprite randomSprite;

    void Awake ()
	{
		Instance = this;
    }

    public void ShowAvatar(int playerId)
    {
        avatarPanel[playerId].Show();
    }

    public void HideAvatar(int playerId)
    {
        avatarPanel[playerId].Hide();
    }

    public void HideOtherAvatars()
    {
        // Starts at 1 so slot 0, the local player, is left as it is.
        for (int i = 1; i < avatarPanel.Length; i++)
        {
            avatarPanel[i].Hide();
        }
    }

    public void ShowOtherAvatars()
    {
        for (int i = 1; i < avatarPanel.Length; i++)
        {
            avatarPanel[i].Show();
            avatarPanel[i].Reset();
        }
    }

    public void ResetAvatar(int playerId)
    {
        avatarPanel[playerId].Reset();
    }

    public void UpdateAvatarName(int playerId, string name)
    {
        avatarPanel[playerId].RefreshName(name);
    }

    public void UpdateAvatarTexture(int playerId, Texture2D tex)
    {
        avatarPanel[playerId].SetAvatarTexture(tex);
    }

    public void UpdateAvatarSkill(int playerId, int skill)
    {
        avatarPanel[playerId].RefreshSkill(skill);
    }

    public void UpdateAvatarRank(int playerId, int rank)
    {
        avatarPanel[playerId].RefreshRank(rank);
    }

    public void UpdateAvatarLevel(int playerId, int level)
    {
        avatarPanel[playerId].RefreshLevel(level);
    }

    public void SetBotAvatar(int playerId)
    {
        avatarPanel[playerId].SetBot(true);
    }

    public void ResetBotAvatar(int playerId)
    {
        avatarPanel[playerId].SetBot(false);
    }

    public void UpdateLocalPlayer()
    {
        // Clears the bot flag before SetLocalPlayer so slot 0 is shown as the local player.
        ResetBotAvatar(0);
        avatarPanel[0].SetLocalPlayer();
    }
}
