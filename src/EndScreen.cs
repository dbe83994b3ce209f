/*
 * Builds the end-of-game screen: the score and best texts, a centred row of collected masks and a
 * delayed experience bar. init must run before show, because show hands the exp value stored by
 * init to the progress-bar coroutine. Several coroutines chain with WaitForSeconds to scale up,
 * move and hide a final mask, and each step checks that the screen is still visible. Back and
 * restart go through GameEngine and GUIController.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndScreen : GameScreen
{
    public SpriteText result;
    public SpriteText best;
    public Transform masksParent;
    /// <summary>
    /// Step between neighbouring masks in the row. init recomputes it from the mask count, and it
    /// also moves each mask 0.001 further in z.
    /// </summary>
    protected Vector3 maskDelta = new Vector3(0.2f, 0, 0.001f);

    protected List<Mask> masks;

    protected float fallTimeout = 3;
    protected float grabTimeout = 3.5f;

    protected GameEngine gameEngine;

    public UIPanel masksTitle;
    public UIPanel newMaskUnlocked;
    public Transform destMasksPos;
    public Transform unlockedTr;

    public UIPanel[] wykrzyknikPanels;

    public Transform buttonsTransform;

    private float exp;

	public LevelProgressBar levelProgressBar;
	
	public override void show()
	{
		base.show();

        buttonsTransform.localPosition = GUIController.Instance.startPanel.buttonsParent.transform.localPosition;
		// Uses the exp value stored by the most recent init call.
		StartCoroutine(scheduledSetScore(exp, 1f));
		levelProgressBar.PrepareProgressBar();
		GameEngine.Instance.EnableInput();
        GUIController.Instance.menuAvatar.BringIn();
	}

    public override void hide()
    {
        base.hide();
    }

    public void init(int res, int bes, bool hasNew, List<Mask> ma, float exp)
    {
        gameEngine = GameEngine.Instance;
		
        // Destroys the masks from the previous round before taking ownership of the new list.
        if (masks != null)
        {
            for (int i = 0; i < masks.Count; i++)
            {
                Destroy(masks[i].gameObject);
            }
            masks.Clear();
        }
        masks = ma;
        if (hasNew) showWykrzyknik();
        result.Text = res.ToString();
        best.Text = bes.ToString();
        
        float maskSize = 2;
        
        // Larger sets get a smaller total size: more than 70 masks use 1.2, more than 20 use 1.5,
        // and any other count uses 2.
        if (ma.Count > 70)
        {
            maskSize = 1.2f;
        }
        else if (ma.Count > 20)
        {
            maskSize = 1.5f;
        }
        
        // The spacing shrinks with the square root of the count. For example, 3 masks give 2 /
        // sqrt(4) = 1.
        maskDelta = new Vector3(maskSize / Mathf.Sqrt(masks.Count + 1), 0f, 0.001f);

        // This and the next line centre the row on masksParent; the division here is integer
        // division. With 3 masks, start is 1 step, so the masks land at -1, 0 and +1. With 4
        // masks, start is 1 + 0.5 = 1.5 steps, so they land at -1.5, -0.5, +0.5 and +1.5.
        Vector3 start = maskDelta * ((masks.Count - 1) / 2);
        start += ((masks.Count + 1) % 2) * 0.5f * maskDelta;
        Vector3 pos = masksParent.transform.position - start;
        for (int i = 0; i < masks.Count; i++)
        { 
            masks[i].transform.position = pos;
            masks[i].transform.parent = masksParent;
            pos += maskDelta;
        }

        this.exp = exp;
    }

    IEnumerator scheduledSetScore(float val, float time)
    {
        yield return new WaitForSeconds(time);
        // The experience shown depends on the current level. For example, exp 40 shows 80 on level
        // 1, 40 on level 2 and 20 on any other level.
        switch(SaveManager.GetCurrentLevel())
        {
            case 1:
                levelProgressBar.Show(val*2f);
                break;
            case 2:
                levelProgressBar.Show(val*1f);
                break;
            default:
                levelProgressBar.Show(val*0.5f);
                break;
        }

        GUIController.Instance.menuAvatar.RefreshLevel(SaveManager.GetCurrentLevel());
    }

    IEnumerator scheduledScaleUp(List<Mask> mask, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        // Keeps only the first mask of the list, scaled up. Every other mask in the list is taken
        // out of the tracked masks and destroyed.
        if (visible && mask.Count > 0)
        {
            mask[0].scaleUp(2f);

            for (int i = 1; i < mask.Count; i++)
            {
                if (masks.Contains(mask[i]))
                    masks.Remove(mask[i]);
                Destroy(mask[i].gameObject);
            }
            

            StartCoroutine(scheduledMoveFinalMask(mask[0], 0.5f));
        }
    }

    IEnumerator scheduledMoveFinalMask(Mask mask, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if (visible)
        {
            mask.setMoveSpeed(10f);
            mask.setGoTo(mask.transform.localPosition, unlockedTr.localPosition, true);

            // Waits for as many seconds as the mask's current move speed implies for one unit of
            // movement, then hides the mask.
            StartCoroutine(scheduledHideMask(mask, 1f / mask.getCurrentMoveSpeed()));
        }
    }

    IEnumerator scheduledHideMask(Mask mask, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if (visible)
        {
            mask.hide();
        }
    }

    protected void showWykrzyknik()
    {
        foreach (UIPanel wyk in wykrzyknikPanels)
            wyk.BringIn();
    }

    public void hideNewMaskSign()
    {
        foreach (UIPanel wyk in wykrzyknikPanels)
            wyk.Dismiss();
    }

    protected IEnumerator scheduledShowMasksFall(List<Mask> mask, float t)
    {
        yield return new WaitForSeconds(t);

        masksTitle.Dismiss();
        if (masks.Count > 0)
        {
            for (int i = 0; i < mask.Count; i++)
            {
                mask[i].fallDown(null, false, -1);
            }
        }
    }
	
	public void OnRestart()
	{
		GameEngine.Instance.RestartGame();
	}
	
	public void OnBack()
	{
        // Stops the progress bar before the menu replaces this screen.
        levelProgressBar.Skip();
        GUIController.Instance.ShowMenuAfterEnd();
	}
	
	public override bool HandleBackPress()
	{
		base.HandleBackPress();
		
		OnBack();
		
		// Returns true after OnBack has run, whatever the base call returned.
		return true;
	}
}
