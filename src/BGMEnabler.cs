/*
 * Replaces the playing music with the named track when this object starts.
 */
using UnityEngine;

public class BGMEnabler : MonoBehaviour
{
    [SerializeField] private string bgm;

    private void Start() {
        AudioManager.Instance.PlayOverrideBGM(bgm);
    }
}
