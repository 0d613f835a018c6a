/*
 * Shows and hides a UI panel by toggling its game object. Showing also fades an attached
 * CanvasGroup in from transparent over 0.3 seconds. Both calls return true.
 */
using DG.Tweening;
using UnityEngine;

public class UIPanelComponent : MonoBehaviour, IUserInterfacable
{
    private UIManager _uiMan;

    public void AssignUIManager(UIManager uiMan)
    {
        this._uiMan = uiMan;
    }

    public bool CloseUI()
    {
        gameObject.SetActive(false);
        return true;
    }

    public bool ShowUI()
    {
        gameObject.SetActive(true);
       if(GetComponent<CanvasGroup>() != null) {
            GetComponent<CanvasGroup>().alpha = 0;
            GetComponent<CanvasGroup>().DOFade(1 , 0.3f);
        }
        return true;
    }
}
