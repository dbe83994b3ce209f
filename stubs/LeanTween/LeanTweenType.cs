// Stand-in for LeanTween's LeanTweenType: the ease curves the game uses.
public enum LeanTweenType
{
    linear,
    easeInOutQuad
}
