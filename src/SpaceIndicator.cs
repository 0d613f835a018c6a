using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The title screen's "press Space": Space loads the level while no menu panel is open.
/// </summary>
public class SpaceIndicator : MonoBehaviour
{
    public bool isPanelOpen;

    private void Update()
    {
        if (isPanelOpen)
            return;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SceneManager.LoadScene(1);
        }
    }
}
