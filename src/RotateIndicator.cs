using System.Collections;
using UnityEngine;

/// <summary>
/// A player's in-game overlay: the needle that shows the chain's lean, the score, the controls
/// bar, the names of the worlds behind the doors and the special guest coming in. In a single
/// round, back pauses and resumes the game here.
/// </summary>
public class RotateIndicator : GameScreen
{
    public Transform needle;
    public float maxAngle = 90f;
    public SpriteText ScoreLabel;
    public UIPanel barPanel;
    public UIPanel leftHintPanel;
    public UIPanel rightHintPanel;
    public SpriteText leftHintText;
    public SpriteText rightHintText;
    public UIPanel specialPanel;
    public SpriteText specialText;
    public Transform specialParent;
    public float specialShowTime = 3f;

    protected bool barHidden;
    protected bool paused;
    protected GameObject specialObject;

    public void init()
    {
        updateVal(0f);
        ScoreLabel.Text = "0";
        hideSideHints();
        specialPanel.DismissBack();
        if (paused)
            HandleBackPress();
    }

    /// <summary>
    /// val is the lean, -1 to 1; the needle turns up to maxAngle each way.
    /// </summary>
    public void updateVal(float val)
    {
        needle.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Clamp(val, -1f, 1f) * maxAngle);
    }

    public void showBar()
    {
        barHidden = false;
        barPanel.BringIn();
    }

    public void hideBar()
    {
        barHidden = true;
        barPanel.Dismiss();
    }

    public bool isBarHidden()
    {
        return barHidden;
    }

    /// <summary>
    /// Puts the overlay at the top middle of the player's part of the screen (its camera's
    /// viewport), in the GUI camera's space.
    /// </summary>
    public void IndicatorPositionSet(int playerId)
    {
        Rect r = GameManager.Instance.GetPlayerManager(playerId).playerCamera.thisCamera.rect;
        Camera gui = GameEngine.Instance.guiCamera;
        float height = gui.orthographicSize * 2f;
        float width = height * Screen.width / Screen.height;
        transform.localPosition = new Vector3((r.x + r.width * 0.5f - 0.5f) * width, (r.y + r.height - 0.5f) * height, transform.localPosition.z);
    }

    public void showSideHint(bool left, string worldName)
    {
        if (left)
        {
            leftHintText.Text = worldName;
            leftHintPanel.BringIn();
        }
        else
        {
            rightHintText.Text = worldName;
            rightHintPanel.BringIn();
        }
    }

    public void hideSideHints()
    {
        leftHintPanel.Dismiss();
        rightHintPanel.Dismiss();
    }

    /// <summary>
    /// Shows the special guest's mask and name for a while; obj is a copy of the mask that the
    /// overlay keeps and destroys.
    /// </summary>
    public void showSpecial(string specialName, GameObject obj)
    {
        if (specialObject != null)
            Destroy(specialObject);
        specialObject = obj;
        obj.transform.parent = specialParent;
        obj.transform.localPosition = Vector3.zero;
        specialText.Text = specialName;
        specialPanel.BringIn();
        StopCoroutine("scheduledHideSpecial");
        StartCoroutine("scheduledHideSpecial");
    }

    protected IEnumerator scheduledHideSpecial()
    {
        yield return new WaitForSeconds(specialShowTime);
        specialPanel.Dismiss();
        if (specialObject != null)
            Destroy(specialObject);
    }

    /// <summary>
    /// Pauses a single round (time stops, the pause screen shows) or resumes it.
    /// </summary>
    public override bool HandleBackPress()
    {
        paused = !paused;
        if (paused)
        {
            Time.timeScale = 0f;
            GUIController.Instance.showPauseScreen();
        }
        else
        {
            Time.timeScale = 1f;
            GUIController.Instance.hidePauseScreen();
        }
        return true;
    }
}
