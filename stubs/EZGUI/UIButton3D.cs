// Stand-in for EZ GUI's UIButton3D (a button on a 3D mesh); its behaviour is in ControlBase.
public class UIButton3D : ControlBase
{
}
