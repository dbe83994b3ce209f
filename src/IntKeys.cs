/// <summary>
/// Keys for stored integer settings and progress such as best score and tutorial state.
/// </summary>
public enum IntKeys {
    DefaultInt,
    BestScore,
    MusicOn,
    SoundsOn,
    LastSkill,
    LastRank,
    Tutorial,
    SelectedMask,
    ShowHint
}
