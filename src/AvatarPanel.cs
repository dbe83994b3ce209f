/*
 * Shows a player card through a UIPanel and sprite texts. Each value arrives through a virtual
 * Refresh method that writes it as text, and Reset returns the card to blank by routing default
 * values through those same methods, so subclass overrides also apply to the reset.
 */
using UnityEngine;

/// <summary>
/// A player's card: picture, name, skill, rank and level. Subclasses decide where the values come
/// from (the local Steam user, a lobby member or a bot).
/// </summary>
public class AvatarPanel : MonoBehaviour
{
    public UIPanel avatarPanel;
    public TextMesh avatarName;
    public SpriteText avatarRank;
    public SpriteText avatarSkill;
    public SpriteText avatarLevel;
    public Renderer avatarImage;

    /// <summary>
    /// Set only by SetBot; nothing in this class reads it.
    /// </summary>
    protected bool isBot;

    public virtual void Show()
    {
        avatarPanel.BringIn();
    }

    public virtual void Hide()
    {
        avatarPanel.Dismiss();
    }

    /// <summary>
    /// Same call as Show's, but not virtual, so a subclass override of Show is bypassed.
    /// </summary>
    public void BringIn()
    {
        avatarPanel.BringIn();
    }

    /// <summary>
    /// Blank card: no picture, level 1, rank 0, skill 0.
    /// </summary>
    public virtual void Reset()
    {
        ResetAvatar();
        ResetLevel();
        ResetRank();
        ResetSkill();
    }

    /// <summary>
    /// Does nothing here; SetLocalPlayer calls it, so a subclass override supplies the local name.
    /// </summary>
    public virtual void RefreshName()
    {
    }

    public virtual void RefreshName(string name)
    {
        avatarName.text = name;
    }

    public virtual void RefreshRank(int rank)
    {
        avatarRank.Text = rank.ToString();
    }

    public virtual void RefreshSkill(int skill)
    {
        avatarSkill.Text = skill.ToString();
    }

    public virtual void RefreshLevel(int level)
    {
        avatarLevel.Text = level.ToString();
    }

    public virtual void SetBot(bool state)
    {
        isBot = state;
    }

    public virtual void SetLocalPlayer()
    {
        RefreshName();
    }

    public void SetAvatarTexture(Texture2D texture)
    {
        avatarImage.material.mainTexture = texture;
    }

    public void ResetAvatar()
    {
        // Null leaves the material with no texture.
        SetAvatarTexture(null);
    }

    public void ResetLevel()
    {
        RefreshLevel(1);
    }

    public void ResetRank()
    {
        RefreshRank(0);
    }

    public void ResetSkill()
    {
        RefreshSkill(0);
    }
}
