using UnityEngine;

/// <summary>
/// What the GUI manager (UIManager.guiInterface) knows of the game's GUI controller: fades, the
/// in-game overlays and the screens it switches to.
/// </summary>
public interface IGUIController
{
    ScreenType CurrentScreenType { get; }

    void Initialize();

    void FadeIn(UIPanelBase.TransitionCompleteDelegate tempDelegate = null, bool setNow = false);

    void FadeInFast(UIPanelBase.TransitionCompleteDelegate tempDelegate = null);

    void FadeOut(UIPanelBase.TransitionCompleteDelegate tempDelegate = null, bool setNow = false);

    void FadeOutFast(UIPanelBase.TransitionCompleteDelegate tempDelegate = null);

    void OnFadeInFinished(UIPanelBase panel, EZTransition transition);

    void OnFadeOutFinished(UIPanelBase panel, EZTransition transition);

    void setShaking(bool flag);

    void showPauseScreen();

    void hidePauseScreen();

    void positionElements();

    void setSkull(Color cl);

    void showController(bool flag, int playerId);

    void showOptions();

    void hideOptions();

    bool controllerHidden(int playerId);

    void hideStart();

    void showShop();
}
