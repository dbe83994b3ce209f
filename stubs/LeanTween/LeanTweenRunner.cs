// Stand-in for LeanTween's hidden driver object: advances all tweens once per frame.
using UnityEngine;

internal class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Update(Time.deltaTime);
    }
}
