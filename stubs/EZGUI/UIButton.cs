// Stand-in for EZ GUI's UIButton (the sprite button); its behaviour is in ControlBase.
public class UIButton : ControlBase
{
}
