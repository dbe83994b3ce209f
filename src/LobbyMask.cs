using UnityEngine;

/// <summary>
/// The mask a player has chosen, shown in their view while the players gather.
/// </summary>
public class LobbyMask : MonoBehaviour
{
    public Transform maskParent;

    protected GameObject shownMask;

    public void Show(int maskId)
    {
        Hide();
        Mask prefab = GameEngine.Instance.getCurrentMaskPrefab(maskId);
        shownMask = (GameObject)Instantiate(prefab.gameObject, maskParent.position, maskParent.rotation);
        shownMask.transform.parent = maskParent;
        EnvironmentFactory.SetLayer(shownMask, gameObject.layer);
    }

    public void Hide()
    {
        if (shownMask != null)
            Destroy(shownMask);
        shownMask = null;
    }
}
