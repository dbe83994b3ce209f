/*
 * Shows one player slot in an online match, switching between a Steam avatar for real players and
 * a sprite for bots. Reset returns the slot to a blank bot, and SetLocalPlayer fills it from Steam
 * and saved values.
 */
using UnityEngine;
using System;
using Steamworks;

public class OnlineAvatarPanel : AvatarPanel 
{
	public PlayerID playerId;
    public GameObject notYetText;
    public GameObject avatarObj;
    public SpriteRenderer localSpriteObj;
    public bool isRightSide;

    /// <summary>
    /// SetBot(true) assigns the mask sprite first, and the assignment after it replaces that with
    /// the random sprite, so this order decides what a reset slot shows.
    /// </summary>
    public override void Reset()
    {
        ResetAvatar();
        ResetLevel();
        ResetRank();
        ResetSkill();
        RefreshName("BOT#");
        SetBot(true);
        localSpriteObj.sprite = AvatarsManager.Instance.randomSprite;
    }

    public override void SetBot(bool state)
    {
        base.SetBot(state);
        // Exactly one of the avatar object and the local sprite is active: the avatar for players,
        // the sprite for bots.
        avatarObj.SetActive(!state);
        localSpriteObj.gameObject.SetActive(state);
        if (state)
        {
            // Bots use the sprite for the mask that GameManager assigns to this slot's player id.
            localSpriteObj.sprite = GameManager.Instance.GetAvatarSprite(GameManager.Instance.GetPlayerMaskID((int)playerId));
        }
    }

    public override void RefreshName(string shortName)
    {
        // Names of 20 characters or more are cut to 20 and given a trailing "...".
        if (shortName.Length >= 20)
        {
            shortName = shortName.Substring(0, 20);
            shortName = string.Format("{0}...", shortName);
        }
        avatarName.text = shortName;
    }
    
    public override void RefreshRank(int rank)
    {
        // No play-count check applies here; a rank of 0 or less shows notYetText instead.
        if (rank > 0)
        {
            notYetText.SetActive(false);
            avatarRank.gameObject.SetActive(true);
            avatarRank.Text = rank > 0 ? rank.ToString() : "---";

        }
        else 
        {
            notYetText.SetActive(true);
            avatarRank.gameObject.SetActive(false);
        }
    }

    public override void SetLocalPlayer()
    {
        RefreshTexture();
        RefreshName(SteamFriends.GetPersonaName());
        RefreshSkill(SaveManager.GetIntValue(IntKeys.LastSkill));
        RefreshRank(SaveManager.GetIntValue(IntKeys.LastRank));
        RefreshLevel(SaveManager.GetCurrentLevel());
    }

    public void RefreshTexture()
    {
        Texture2D tempAvatar = GetAvatar(SteamUser.GetSteamID());
        SetAvatarTexture(tempAvatar);
    }

    public Texture2D GetAvatar(CSteamID steamID)
    {
        try
        {
            int width = 64;

            int AvatarImageIndex = SteamFriends.GetMediumFriendAvatar(steamID);
            bool bGotAvatar = false;

            Texture2D g_AvatarTexture = new Texture2D(width, width, TextureFormat.RGBA32, false);
            byte[] imageData = new byte[0];

            if (AvatarImageIndex > 0)
            {
                // A 64x64 RGBA image takes 16384 bytes; a non-positive handle, a failed copy or an
                // exception each return null.
                int imageSize = 4 * width * width;
                imageData = new byte[imageSize];

                bGotAvatar = SteamUtils.GetImageRGBA(AvatarImageIndex, imageData, imageSize);
            }

            if (bGotAvatar)
            {
                g_AvatarTexture.LoadRawTextureData(imageData);
                g_AvatarTexture.Apply();
                return g_AvatarTexture;
            }
            else
            {
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return null;
    }
}
