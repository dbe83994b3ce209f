// Stand-in for EZ GUI's EZTransition: describes the transition that just completed on a panel.
public class EZTransition
{
    public readonly string name;
    public readonly bool bringIn;
    public readonly float duration;

    public EZTransition(string name, bool bringIn, float duration)
    {
        this.name = name;
        this.bringIn = bringIn;
        this.duration = duration;
    }
}
