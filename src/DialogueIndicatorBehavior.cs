using DG.Tweening;
using UnityEngine;

public class DialogueIndicatorBehavior : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Moves to world Y 30 and back every second, looping forever.
        transform.DOMoveY(30, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
