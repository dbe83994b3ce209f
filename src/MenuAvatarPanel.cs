/*
 * Fills the local player's menu avatar from Steam persona data and saved skill, rank and level,
 * then keeps skill and rank in step with the Skill leaderboard. A coroutine waits until the
 * platform reports leaderboards found, then registers an upload callback and requests the player's
 * entry. Both callbacks fall back to saved values when Steam returns zero, save only positive
 * values and refresh the panel. Rank is shown only after five multiplayer plays.
 */
using UnityEngine;
using System.Collections;
using Steamworks;
using System;
using System.Collections.Generic;

public class MenuAvatarPanel : AvatarPanel 
{
    public GameObject notYetText;
    /// <summary>
    /// Raised after an upload, with the new rank and the sign of its change from the previous rank.
    /// </summary>
    public delegate void OnRankUpdated(int newRank, int change);
    public event OnRankUpdated onRankUpdated;

    public void Initialize()
    {
        SetUpAvatar();
        StartCoroutine(PrepareCallbacks());
    }

    public void BringInBack()
    {
        avatarPanel.BringInBack();
    }

    public void DismissBack()
    {
        avatarPanel.DismissBack();
    }

    public void SetUpAvatar()
    {
        RefreshName();
        RefreshTexture();
        RefreshSkill(SaveManager.GetIntValue(IntKeys.LastSkill));
        RefreshRank(SaveManager.GetIntValue(IntKeys.LastRank));
        RefreshLevel(SaveManager.GetCurrentLevel());
        StartCoroutine(PrepareCallbacks());
    }

    IEnumerator PrepareCallbacks()
    {
        // Polls every 0.1 seconds; the callback is registered and the download requested only once
        // leaderboards are found.
        while (Platform.Current.LeaderboardsFound == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Platform.Current.SetLeaderboardUploadedCallback(OnLeaderboardUploaded);
        DownloadLeaderboards();
    }

    public override void RefreshName()
    {
        string tempName = SteamFriends.GetPersonaName();
        // Names of 16 characters or more are cut to 16 and given a trailing "...", so a
        // 20-character name shows as its first 16 characters plus "...".
        if (tempName.Length >= 16)
        {
            tempName = tempName.Substring(0, 16);
            tempName = string.Format("{0}...", tempName);
        }
        avatarName.text = tempName;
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
            // Requests a 64x64 RGBA image, so the buffer holds 4 * 64 * 64 = 16384 bytes; a
            // non-positive image handle leaves bGotAvatar false.
            int width = 64;

            int AvatarImageIndex = SteamFriends.GetMediumFriendAvatar(steamID);
            bool bGotAvatar = false;

            var g_AvatarTexture = new Texture2D(width, width, TextureFormat.RGBA32, false);
            byte[] imageData = new byte[0];

            if (AvatarImageIndex > 0)
            {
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
                // The unused texture is destroyed and null returned; an exception from Steam is
                // logged and also gives null.
                Destroy(g_AvatarTexture);
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return null;
    }

    public override void RefreshRank(int rank)
    {
        // Until five multiplayer plays are recorded, the rank stays hidden behind notYetText;
        // after that, a rank of 0 or less shows "---".
        if (SaveManager.GetULongValue(ULongKeys.TotalMultiPlays) >= 5)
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

    public void DownloadLeaderboards()
    {
        // Shows the saved values at once, then requests the leaderboard entry only once the
        // five-play threshold is met.
        RefreshSkill(SaveManager.GetIntValue(IntKeys.LastSkill));
        RefreshRank(SaveManager.GetIntValue(IntKeys.LastRank));
        RefreshLevel(SaveManager.GetCurrentLevel());
        if (SaveManager.GetULongValue(ULongKeys.TotalMultiPlays) >= 5)
        {
            Platform.Current.DownloadLeaderboardEntries(LeaderboardID.Skill, 0, 0, false, OnLeaderboardDownloaded);
        }
    }

    void OnLeaderboardUploaded(LeaderboardID leaderboardID, LeaderboardScoreUploaded_t leaderboard)
    {
        int lastRank = SaveManager.GetIntValue(IntKeys.LastRank);
        int lastSkill = SaveManager.GetIntValue(IntKeys.LastSkill);
        if (leaderboardID == LeaderboardID.Skill && leaderboard.m_bSuccess != 0)
        {
            // Goes on when no rank is saved yet (a negative value) or the score changed; a saved
            // rank with an unchanged score is ignored.
            if (lastRank < 0 || (lastRank >= 0 && leaderboard.m_bScoreChanged != 0))
            {
                // Gives a negative, zero or positive value: a new rank of 120 against a previous
                // 150 gives a negative change.
                int change = leaderboard.m_nGlobalRankNew.CompareTo(leaderboard.m_nGlobalRankPrevious);


                // A zero score falls back to the saved skill, and only a positive result is
                // written back.
                int skill = leaderboard.m_nScore == 0 ? lastSkill : leaderboard.m_nScore;
                RefreshSkill(skill);
                if (skill > 0)
                {
                    SaveManager.SetIntValue(IntKeys.LastSkill, skill);
                }

                int rank = leaderboard.m_nGlobalRankNew == 0 ? lastRank : leaderboard.m_nGlobalRankNew;

                RefreshRank(rank);
                if (rank > 0)
                {
                    SaveManager.SetIntValue(IntKeys.LastRank, rank);
                }
                // Writes pending preferences to disk before listeners are told about the new rank.
                PlayerPrefs.Save();

                if (onRankUpdated != null)
                    onRankUpdated(rank, change);
            }
        }
    }

    protected void OnLeaderboardDownloaded(List<LeaderboardEntry_t> entries)
    {
        int lastRank = SaveManager.GetIntValue(IntKeys.LastRank);
        int lastSkill = SaveManager.GetIntValue(IntKeys.LastSkill);
        foreach (LeaderboardEntry_t entry in entries)
        {
            // Only the entry whose Steam ID matches the logged-in user updates the panel; its
            // values are stored through SaveManager with no PlayerPrefs.Save call.
            if (entry.m_steamIDUser.m_SteamID == SteamUser.GetSteamID().m_SteamID)
            {
                int skill = entry.m_nScore == 0 ? lastSkill : entry.m_nScore;
                RefreshSkill(skill);
                if (skill > 0)
                {
                    SaveManager.SetIntValue(IntKeys.LastSkill, skill);
                }

                int rank = entry.m_nGlobalRank == 0 ? lastRank : entry.m_nGlobalRank;

                RefreshRank(rank);
                if (rank > 0)
                {
                    SaveManager.SetIntValue(IntKeys.LastRank, rank);
                }
            }
        }
    }
}
