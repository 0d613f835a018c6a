/*
 * Bobs the object half a unit up and back, two seconds each way, without end.
 */
using DG.Tweening;
using UnityEngine;

public class DialogueIndicatorAnim : MonoBehaviour
{
    private void Start() {
        transform.DOMoveY(transform.position.y + 0.5f, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }
}
