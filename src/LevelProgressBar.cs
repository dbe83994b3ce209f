using UnityEngine;

/// <summary>
/// The end screen's experience bar: it fills up to the experience the round added, level by level.
/// </summary>
public class LevelProgressBar : MonoBehaviour
{
    public Transform bar;
    public SpriteText levelText;
    public float fillSpeed = 50f;

    protected float shownExperience;
    protected float targetExperience;
    protected int shownLevel;

    public void PrepareProgressBar()
    {
        shownExperience = targetExperience = SaveManager.GetFloatValue(FloatKeys.Experience);
        Refresh();
    }

    /// <summary>
    /// The gain is saved at once; the bar catches up with it over time.
    /// </summary>
    public void Show(float experience)
    {
        targetExperience = SaveManager.GetFloatValue(FloatKeys.Experience) + experience;
        SaveManager.SetFloatValue(FloatKeys.Experience, targetExperience);
    }

    public void Skip()
    {
        shownExperience = targetExperience;
        Refresh();
    }

    void Update()
    {
        if (shownExperience < targetExperience)
        {
            shownExperience = Mathf.Min(targetExperience, shownExperience + fillSpeed * Time.deltaTime);
            Refresh();
        }
    }

    protected void Refresh()
    {
        float perLevel = SaveManager.ExperiencePerLevel;
        bar.localScale = new Vector3((shownExperience % perLevel) / perLevel, 1f, 1f);
        int level = 1 + (int)(shownExperience / perLevel);
        if (level != shownLevel)
        {
            shownLevel = level;
            levelText.Text = "LEVEL " + level;
        }
    }
}
