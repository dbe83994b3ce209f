// Stand-in for EZ GUI's UIPanel: the ordinary panel; all of its behaviour is in UIPanelBase.
public class UIPanel : UIPanelBase
{
}
