/*
 * Runs the dialogue panel: each activation switches the game into the Dialogue state and sends an
 * entry's headshot, title and content to the UI manager. The flags isDialogueActive and
 * isDialogueDone gate every activation and key press. InvokeDialogueComplete sets done, and while
 * the panel is both active and done a key press either advances a sequenced entry or closes the
 * panel. SetBoolFalse clears active. ActivateDialogue walks the list with a wrapping cursor, while
 * the specific variants show one indexed entry or an ad-hoc one. The director registers with the
 * game manager in Awake and hides itself while the game is paused.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DialogueDirector : MonoBehaviour
{
    [SerializeField] public List<DialogueElement> dialogues;
    [SerializeField] private int dialogueIndex;
    [SerializeField] private bool isActive;
    [SerializeField] private DialogueElement activeDialogue;
    private Transform dialogueTrigger;

    public bool isDialogueActive { get; private set; }
    public bool isDialogueDone { get; private set; }

    private void Awake()
    {
        // Needs GameManager.Instance to exist before this object wakes; the handler is removed
        // again in OnDestroy.
        GameManager.Instance.OnGameStateChanged += OnGameStateChanged;
        GameManager.Instance.SetDialogueDirector(this);
    }

    private void OnDestroy()
    {
        GameManager.Instance.OnGameStateChanged -= OnGameStateChanged;
    }

    private void OnGameStateChanged(GameState state) {
        // The subscription outlives deactivation, so a later non-paused state turns the object
        // back on.
        gameObject.SetActive(state != GameState.Paused);
    }

    private void Start()
    {
        OnGameStateChanged(GameManager.Instance.CurrentGameState);

        // Starts as done so that the first activation passes the gate.
        isDialogueDone = true;
        InitializeDialogue();
    }

    private void Update()
    {
        CheckForInput();    
    }

    // check if dialogue needs to finish, then next dialogue if not 'none' or close dialogue panel
    private void CheckForInput()
    {
        if (!isDialogueActive)
            return;

        // Key presses are ignored until InvokeDialogueComplete marks the current entry finished.
        if (!isDialogueDone)
            return;

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E))
        {
            NextDialogue();
        }
    }

    private void InitializeDialogue()
    {
        // With an empty list, the cursor and the active entry keep their serialized values.
        if (IsEmpty())
            return;

        dialogueIndex = 0;
        activeDialogue = dialogues[dialogueIndex];
        dialogueTrigger = dialogues[dialogueIndex].Trigger;
    }

    private bool IsEmpty()
    {
        if (dialogues.Count == 0)
            return true;

        return false;
    }

    public void ActivateDialogue()
    {
        if (isDialogueActive)
            return;

        if (!isDialogueDone) {
            return;
        }

        GameManager.Instance.SetGameState(GameState.Dialogue);
        isDialogueActive = true;
        isDialogueDone = false;
        // Shows the entry under the cursor; past the end of the list (an empty list, or a chain
        // that ended on the last entry) activeDialogue stays as it is.
        if (dialogueIndex < dialogues.Count)
            activeDialogue = dialogues[dialogueIndex];
        GameManager.Instance.UIManager.ShowDialogue(activeDialogue.Headshot, activeDialogue.Title, activeDialogue.Content);

        // loop through all the established dialogues
        if (dialogueIndex + 1 >= dialogues.Count)
        {
            // Wraps the cursor, e.g. with 3 dialogues it goes 0, 1, 2, 0.
            dialogueIndex = 0;
        } else {
            dialogueIndex++;
        }
    }

    public void ActivateSpecificDialogue(int index) {
        if (isDialogueActive)
            return;

        if (!isDialogueDone) {
            return;
        }

        GameManager.Instance.SetGameState(GameState.Dialogue);
        isDialogueActive = true;
        isDialogueDone = false;
        // Leaves the cursor untouched, so a later ActivateDialogue resumes where the list walk
        // stopped; an index outside the list throws.
        activeDialogue = dialogues[index];
        GameManager.Instance.UIManager.ShowDialogue(dialogues[index].Headshot, dialogues[index].Title, dialogues[index].Content);
    }

    public void ActivateSpecificDialogue(Sprite image, string name, string content) {
        if (isDialogueActive)
            return;

        if (!isDialogueDone) {
            return;
        }

        GameManager.Instance.SetGameState(GameState.Dialogue);
        isDialogueActive = true;
        isDialogueDone = false;
        // IsSequenced defaults to false on this built entry, so the next key press closes the
        // panel.
        activeDialogue = new DialogueElement { Headshot = image, Title = name, Content = content };
        GameManager.Instance.UIManager.ShowDialogue(image, name, content);
    }

    public void InvokeDialogueComplete() {
        isDialogueDone = true;
    }

    private void NextDialogue()
    {
        // A sequenced entry shows the entry at the cursor and then advances the cursor. E.g. after
        // ActivateDialogue shows entry 0 and moves the cursor to 1, a key press shows entry 1 and
        // moves the cursor to 2. This step does not wrap the cursor.
        if (activeDialogue.IsSequenced)
        {
            activeDialogue = dialogues[dialogueIndex];
            dialogueIndex += 1;
            // Re-arms the gate, so the new entry must also be completed before the next key press
            // counts.
            isDialogueDone = false;
            GameManager.Instance.UIManager.ShowDialogue(activeDialogue.Headshot, activeDialogue.Title, activeDialogue.Content);
        }
        else
        {
            // Closing leaves isDialogueActive set; only SetBoolFalse clears it.
            GameManager.Instance.UIManager.CloseDialogue();
        }
    }

    public void SetBoolFalse()
    {
        isDialogueActive = false;
    }
}

[System.Serializable]
public class DialogueElement
{
    /// <summary>
    /// NextDialogue reads this to choose between showing the entry at the cursor and closing the
    /// panel.
    /// </summary>
    public bool IsSequenced;

    public Sprite Headshot;
    public Transform Trigger;
    public float TimeAutoDismiss;
    public CharacterExpression Expression;
    public DialogueStyle Style;
    public string Title;
    public string Content;
    public bool StealFocus = false;
    public int? NextDialogueIndex = null; // for dialogue that are not sequenced
    public UnityEngine.Events.UnityAction ActionOnTrigger = null;
    public Sprite Background = null;
}
