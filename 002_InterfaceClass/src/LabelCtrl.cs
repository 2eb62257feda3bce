/*
 * Blinks a Text with DOTween by fading its alpha to 0 over 0.2 s, four loops, then clears a text
 * and restores an opaque color. The first method clears the parent InputField and sets gray; the
 * second clears its own text and sets black.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LabelCtrl : MonoBehaviour
{
    public void playFadeAnimation()
    {
        GetComponent<Text>().DOFade(0, 0.2f).SetLoops(4).SetEase(Ease.Linear).OnComplete(setTextNull);
    }
    void setTextNull()
    {
        this.transform.parent.GetComponent<InputField>().text = string.Empty;
        this.GetComponent<Text>().color = new Color(0.6078f,0.6078f,0.6078f);
    }

    public void playFadeAnimation2()
    {
        GetComponent<Text>().DOFade(0, 0.2f).SetLoops(4).SetEase(Ease.Linear).OnComplete(setTextNull2);
    }
    void setTextNull2()
    {
        GetComponent<Text>().text = string.Empty;
        this.GetComponent<Text>().color = Color.black;
    }


}
