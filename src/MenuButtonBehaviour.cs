/*
 * Main-menu button that plays a hover sound when the pointer enters. On click it plays a click
 * sound, then runs the action picked by a serialized enum: quitting, opening a web page, or fading
 * a target panel in or out while setting the open flag on the scene's SpaceIndicator.
 */
using DG.Tweening;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuButtonBehaviour : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private MainMenuButtons behavior;
    [SerializeField] private GameObject targetObject;
    private Button btn;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnButtonPress);
    }

    void OnButtonPress()
    {
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.click);

        switch (behavior)
        {
            case MainMenuButtons.Exit:
                Application.Quit(); break;
            case MainMenuButtons.ShowTarget:
                // Needs a SpaceIndicator in the scene and a CanvasGroup on targetObject; alpha is
                // zeroed before activation so the 0.2 s fade starts from invisible.
                FindFirstObjectByType(typeof(SpaceIndicator)).GetComponent<SpaceIndicator>().isPanelOpen = true;
                targetObject.GetComponent<CanvasGroup>().alpha = 0;
                targetObject.SetActive(true);
                targetObject.GetComponent<CanvasGroup>().DOFade(1, 0.2f).SetEase(Ease.Linear);
                break;
            case MainMenuButtons.HideTarget:
                FindFirstObjectByType(typeof(SpaceIndicator)).GetComponent<SpaceIndicator>().isPanelOpen = false;
                // Deactivation waits for OnComplete so the fade-out stays visible before the
                // object is switched off.
                targetObject.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    targetObject.SetActive(false);
                });
                break;
            case MainMenuButtons.Website:
                Application.OpenURL("https://studio.example/"); break;
            default:
                break;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioManager.Instance.PlaySFX(GlobalConfig.SFX.hover);
    }
}
