/*
 * Lets the player open dialogue by pressing E inside this object's trigger. A Player-tagged
 * collider entering or leaving sets canInteract, and LateUpdate then starts either the indexed
 * entry or the director's next entry in sequence.
 */
using UnityEngine;

public class DialogueTouchPoint : MonoBehaviour
{
    [SerializeField] private bool useSpecificDialogue;
    [SerializeField] private int index;

    private bool canInteract;

    private void LateUpdate()
    {
        if (!canInteract)
            return;

        // These two checks stop a press from starting a second dialogue over one that is running.
        if (GameManager.Instance.CurrentGameState == GameState.Dialogue)
            return;

        if (GameManager.Instance.DialogueDirector.isDialogueActive)
            return;

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (useSpecificDialogue) {
                GameManager.Instance.DialogueDirector.ActivateSpecificDialogue(index);
                return;
            }

            GameManager.Instance.DialogueDirector.ActivateDialogue();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(GlobalConfig.Tag.Player))
        {
            canInteract = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(GlobalConfig.Tag.Player))
        {
            canInteract = false;
        }
    }
}
