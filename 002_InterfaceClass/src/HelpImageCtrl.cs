/*
 * Drives the help panel image. Awake publishes the instance through a static field, each enable
 * shows or hides the link button depending on whether GameManagerHelper.HelpUrl is empty, and
 * changeHelpImage swaps the sprite.
 */
using InterfaceClass;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class HelpImageCtrl : MonoBehaviour
{

    public static HelpImageCtrl helpImageCtrl;
    private Button urlBtn;
    private RectTransform rectTransform;
    private static UnityAction u;
    void Awake()
    {
        helpImageCtrl = this;
    }

    void OnEnable()
    {
        urlBtn = transform.Find("UrlBtn").GetComponent<Button>();
        if (GameManagerHelper.HelpUrl == string.Empty)
        {
            urlBtn.gameObject.SetActive(false);
        }
        else
        {
            urlBtn.gameObject.SetActive(true);
            // Clearing the listeners first keeps repeated enables from stacking duplicate click
            // handlers.
            urlBtn.onClick.RemoveAllListeners();
            urlBtn.onClick.AddListener(() => {
                Umeng.Analytics.Event("HelpInstruction");
                Application.OpenURL(GameManagerHelper.HelpUrl);
            });
        }
    }
    public void changeHelpImage(string spriteName)
    {
        GetComponent<Image>().sprite = StaticFunctions.convertBytesToSprite("Pics/HelpImages/" + spriteName, ImageStyle.HelpImage);
    }
}
