/*
 * Animates a UI button on hover and selection, and runs a pause-menu action on click, chosen by a
 * serialized enum. Start caches the resting size, font size and text colour, hooks up the click,
 * and greys out disabled buttons. Pointer and selection events share one highlight/unhighlight
 * pair: highlighting tweens the button toward scaled values over 0.2 s, and unhighlighting tweens
 * it back to the cached ones. A click unhighlights first, plays a click sound, then acts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ButtonBehavior : MonoBehaviour, IPointerEnterHandler, ISelectHandler, IPointerExitHandler, IDeselectHandler
{
    [SerializeField] private bool disabled;

    public bool isSelected { get; private set; }

    /// <summary>
    /// These properties call GetComponent on every access instead of caching, so each read looks
    /// the component up again.
    /// </summary>
    private Button btn => GetComponent<Button>();
    private TextMeshProUGUI textTMP => GetComponentInChildren<TextMeshProUGUI>();
    private Image buttonBg => GetComponent<Image>();
    private RectTransform myTransform => GetComponent<RectTransform>();
    private Vector3 originalSize;
    private float originalFontSize;
    private Color originalFontColor;

    [SerializeField] ButtonFuncs behavior;

    // Start is called before the first frame update
    void Start()
    {
        // Captured before any tween runs so UnhighlightButton has resting values to return to.
        originalFontColor = textTMP.color;
        originalSize = myTransform.sizeDelta;
        originalFontSize = textTMP.fontSize;

        btn.onClick.AddListener(ButtonFunction);

        // Disabled buttons get grey text and take no clicks; the highlight methods also return
        // early on this flag, so they never animate.
        if (disabled)
        {
            textTMP.color = Color.gray;
            btn.interactable = false;
        }
    }

    private void ButtonFunction()
    {
        // Visuals reset before the action, since most actions close the panel holding this button.
        UnhighlightButton();

        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.click);

        switch (behavior)
        {
            case ButtonFuncs.Pause_Resume:
                GameManager.Instance.SetGameState(GameState.Gameplay);
                GameManager.Instance.UIManager.ClosePanel();
                break;
            case ButtonFuncs.Pause_Settings:
                GameManager.Instance.UIManager.ClosePanel();
                GameManager.Instance.UIManager.InstantiatePanel("Panels/SettingsMenu");
                break;
            case ButtonFuncs.Pause_SettingsBack:
                GameManager.Instance.UIManager.ClosePanel();
                GameManager.Instance.UIManager.InstantiatePanel("Panels/PauseMenu");
                break;
            case ButtonFuncs.Pause_Exit:
                Destroy(GameManager.Instance.gameObject);
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);
                break;
            case ButtonFuncs.Pause_NextSong:
                // Cycles through bgm with wraparound: songIndex starts at 4, the last entry, so
                // the first press wraps to 0 and plays "Storm".
                songIndex++;
                if (songIndex >= bgm.Length)
                {
                    songIndex = 0;
                }
                AudioManager.Instance.PlayOverrideBGM(bgm[songIndex]);
                break;
            default:
                break;
        }
    }

    string[] bgm = { "Storm", "Faith", "Desolation", "Forgotten_Future", "Daily_Life" };
    int songIndex = 4;

    public void OnSelect(BaseEventData eventData)
    {
        if (disabled) return;

        // The flag is set only when the event's selected object is this button's own object.
        if (eventData.selectedObject == btn.gameObject) isSelected = true;

        HighlightButton();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HighlightButton();
    }

    private void HighlightButton()
    {
        if (disabled) return;
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.hover);

        // Size grows to 1.7x and font to 1.25x, so 160x30 becomes 272x51; text turns opaque black
        // and the background keeps its RGB but goes fully opaque.
        myTransform.DOSizeDelta(originalSize * 1.7f, 0.2f).SetEase(Ease.OutQuad);

        textTMP.DOFontSize(originalFontSize * 1.25f, 0.2f).SetEase(Ease.OutQuad);
        textTMP.DOColor(new Color(0f, 0f, 0f, 1f), 0.2f).SetEase(Ease.OutQuad);

        buttonBg.DOColor(new Color(buttonBg.color.r, buttonBg.color.g, buttonBg.color.b, 1f), 0.2f).SetEase(Ease.OutQuad);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UnhighlightButton();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (disabled) return;

        // Cleared only when the deselected object is this button, mirroring OnSelect.
        if (eventData.selectedObject == btn.gameObject) isSelected = false;

        UnhighlightButton();
    }

    private void UnhighlightButton()
    {
        if (disabled) return;

        myTransform.DOSizeDelta(originalSize, 0.2f).SetEase(Ease.OutQuad);

        textTMP.DOFontSize(originalFontSize, 0.2f).SetEase(Ease.OutQuad);
        textTMP.DOColor(originalFontColor, 0.2f).SetEase(Ease.OutQuad);

        // The background fades to fully transparent while keeping its RGB.
        buttonBg.DOColor(new Color(buttonBg.color.r, buttonBg.color.g, buttonBg.color.b, 0f), 0.2f).SetEase(Ease.OutQuad);
    }
}
