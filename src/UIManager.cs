/*
 * Drives the scene's UI: a stack of panels and a list of overlays loaded from Resources, a
 * full-screen fade canvas, and the dialogue box with typed text and camera zoom. It registers with
 * GameManager on Awake. On Start it clears the fade canvas and, half a second later, asks the
 * DialogueDirector for its dialogue. Panels and overlays each show only their topmost entry,
 * hiding the one beneath on open and showing it again on close. While ToggleUITransition has set
 * the flag, opening and closing are refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIManager : MonoBehaviour
{
    #region Fields
    [SerializeField] GameObject panelCanvas;
    Stack<GameObject> activePanels = new Stack<GameObject>();

    [SerializeField] GameObject overlayCanvas;
    List<GameObject> activeOverlays = new List<GameObject>();

    [SerializeField] GameObject fadeCanvas;

    [Header("Dialogues")]
    [SerializeField] GameObject dialogueContainer;
    [SerializeField] Image dialogueSprite;
    [SerializeField] Image dialogueContinueIndicator;
    [SerializeField] TextMeshProUGUI dialogueTitle;
    [SerializeField] TextMeshProUGUI dialogueText;
    [SerializeField] Camera cam;

    bool playTypeInvoked = false;
    bool isUITransitioning = false;

    #endregion

    void Awake()
    {
        if (GameManager.Instance == null)
        {
            Debug.LogWarning("Game Manager is Missing in this scene. Please fix this immediately.");
            return;
        }
        GameManager.Instance.SetUIManager(this);
    }
    void OnDestroy()
    {
        if(GameManager.Instance == null)
        {
            Debug.LogWarning("Game Manager is Missing on the previous scene. Please fix this immediately.");
            return;
        }
        GameManager.Instance.UnsetUIManager(this);
    }
    void Start()
    {
        SceneFadeOut();
        StartCoroutine(showDialogue());
    }

    IEnumerator showDialogue()
    {
        // The 0.5 s wait matches the opening fade, so dialogue begins once the canvas has cleared.
        yield return new WaitForSeconds(0.5f);

        if (GameManager.Instance.DialogueDirector != null)
            GameManager.Instance.DialogueDirector.ActivateDialogue();
    }

    #region Overlay
    public void InstantiateOverlay(string overlay)
    {
        if (isUITransitioning) return;

        // The overlay underneath is hidden but stays on the list, so CloseOverlay can show it again.
        if (activeOverlays.Count > 0)
        {
            activeOverlays[activeOverlays.Count - 1].GetComponent<IUserInterfacable>().CloseUI();
        }

        GameObject panelGO = Instantiate(Resources.Load(overlay) as GameObject, overlayCanvas.transform);
        activeOverlays.Add(panelGO);
        panelGO.GetComponent<IUserInterfacable>().ShowUI();
    }

    public void CloseOverlay()
    {
        if (isUITransitioning) return;
        if (activeOverlays.Count <= 0) return;

        GameObject panelGO = activeOverlays[activeOverlays.Count - 1];
        panelGO.GetComponent<IUserInterfacable>().CloseUI();
        activeOverlays.RemoveAt(activeOverlays.Count - 1);
        Destroy(panelGO);
        if (activeOverlays.Count > 0)
        {
            activeOverlays[activeOverlays.Count - 1].GetComponent<IUserInterfacable>().ShowUI();
        }
    }

    #endregion

    #region Panel
    /// <summary>
    /// Paths are relative to a Resources folder, as in Panels/PauseMenu from GameManager; the new
    /// panel goes on top and the previous top is hidden but kept.
    /// </summary>
    public void InstantiatePanel(string panel)
    {
        if (isUITransitioning) return;

        if (activePanels.Count > 0)
        {
            activePanels.Peek().gameObject.GetComponent<IUserInterfacable>().CloseUI();
        }

        GameObject panelGO = Instantiate(Resources.Load(panel) as GameObject, panelCanvas.transform);
        activePanels.Push(panelGO);
        panelGO.GetComponent<UIPanelComponent>().ShowUI();
    }
    public void ClosePanel()
    {
        if (isUITransitioning) return;
        if (activePanels.Count <= 0) return;

        // The top panel is hidden, popped and destroyed, and the one under it, if any, is shown
        // again; with none open the call does nothing.
        GameObject panelGO = activePanels.Peek();
        panelGO.GetComponent<IUserInterfacable>().CloseUI();
        activePanels.Pop();
        Destroy(panelGO);
        if (activePanels.Count > 0)
        {
            activePanels.Peek().gameObject.GetComponent<IUserInterfacable>().ShowUI();
        }
    }
    #endregion

    /// <summary>
    /// Takes the canvas from clear to opaque over 0.5 s, the half second GameManager and
    /// PlayerCombat wait before moving the player or reloading, then deactivates it.
    /// </summary>
    public void SceneFadeIn()
    {
        fadeCanvas.SetActive(true);
        fadeCanvas.GetComponent<CanvasGroup>().alpha = 0;
        fadeCanvas.GetComponent<CanvasGroup>().DOFade(1, 0.5f).OnComplete(() => {
            fadeCanvas.SetActive(false);
        });
    }

    /// <summary>
    /// Starts opaque and clears over 0.5 s, leaving the canvas active at alpha 0.
    /// </summary>
    public void SceneFadeOut()
    {
        fadeCanvas.SetActive(true);
        fadeCanvas.GetComponent<CanvasGroup>().alpha = 1;

        fadeCanvas.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
    }

    #region Dialogues

    public void ShowDialogue(Sprite image, string name, string content)
    {
       
        // The box starts invisible and fades in over 0.3 s while the camera's field of view
        // narrows to 40.
        dialogueContainer.GetComponent<CanvasGroup>().alpha = 0;

        if (image == null)
        {
            dialogueSprite.gameObject.SetActive(false);
        }
        else
        {
            dialogueSprite.gameObject.SetActive(true);
        }

            // The continue indicator stays hidden by alpha until typing completes.
            dialogueContinueIndicator.color = new Color(dialogueContinueIndicator.color.r, dialogueContinueIndicator.color.g, dialogueContinueIndicator.color.b, 0);


        dialogueSprite.sprite = image;
        dialogueTitle.text = name;

        string displayText = "";

        if (!dialogueContainer.gameObject.activeSelf)
        {
            dialogueContainer.gameObject.SetActive(true);
        }

        dialogueContainer.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
        cam.DOFieldOfView(40, 0.5f).SetEase(Ease.OutQuint);
        // Typing runs at 30 characters a second, so 45 characters take 1.5 s.
        DOTween.To(()=> displayText, x=>displayText = x, content, content.Length / 30f).SetEase(Ease.Linear).OnUpdate(()=>
            {

                // playTypeInvoked throttles the typing sound to one play per 0.035 s however often
                // the tween updates.
                PlayTypeSFX();

                dialogueText.text = displayText;
            })
            .OnComplete(()=>
            {
                // Once the text is complete the indicator appears and the DialogueDirector is told
                // the line has finished.
                playTypeInvoked = false;


                    dialogueContinueIndicator.color = new Color(dialogueContinueIndicator.color.r, dialogueContinueIndicator.color.g, dialogueContinueIndicator.color.b, 1);


                    GameManager.Instance.DialogueDirector.InvokeDialogueComplete();
               
            });
    }

    public void CloseDialogue()
    {
        cam.DOFieldOfView(60, 0.5f).SetEase(Ease.OutQuint);
        dialogueContainer.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
        {
            dialogueContainer.gameObject.SetActive(false);
            GameManager.Instance.DialogueDirector.SetBoolFalse();
        });

        // The state returns to Gameplay at once; hiding the box and the DialogueDirector call wait
        // for the 0.3 s fade to end.
        GameManager.Instance.SetGameState(GameState.Gameplay);
    }

    void PlayTypeSFX()
    {
        if (playTypeInvoked) return;
        playTypeInvoked = true;
        StartCoroutine(InvokePlayTypeSFX());
    }

    IEnumerator InvokePlayTypeSFX()
    {

        // The second argument is drawn between 0.9 and 1.2 for each play.
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.TextDialogue, Random.Range(0.9f, 1.2f));

        yield return new WaitForSeconds(0.035f);

        playTypeInvoked = false;
    }
    #endregion

    /// <summary>
    /// GameManager reads this count to decide whether the pause key closes a panel instead of
    /// pausing.
    /// </summary>
    public int CountActivePanels()
    {
        return activePanels.Count;
    }

    public void ToggleUITransition(bool value)
    {
        isUITransitioning = value;
    }
}
