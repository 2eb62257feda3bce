/*
 * Shows a short-lived message on the scene's Canvas. The constructor instantiates the
 * AlertContainer prefab, finds its Label text, and starts the white or the red variant. Each
 * variant holds the message, fades the background and the text together, and destroys the object
 * once the background fade ends, so each instance carries one message.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class AlertContainer
    {
        public GameObject gameObject;
        public DOTweenAnimation animation;
        public Text label;

        /// <summary>
        /// A scene object named "Canvas" and a prefab child named "Label" must exist; isAlert true
        /// picks the red text.
        /// </summary>
        public AlertContainer(string contentStr, bool isAlert = false)
        {
            Transform canvasTran = GameObject.Find("Canvas").transform;
            gameObject = addNewContainer(canvasTran);

            Transform containerTransform = gameObject.transform;
            label = containerTransform.Find("Label").GetComponent<Text>();
            animation = containerTransform.GetComponent<DOTweenAnimation>();
            if (isAlert == true)
            {
                alertText(contentStr);
            }
            else
            {
                fadeText(contentStr);
            }
        }

        public void fadeText(string text)
        {
            label.color = Color.white;
            gameObject.SetActive(true);
            label.text = text;
            // The delay is used as both the hold time and the fade length. A 10-character text
            // waits 0.8 s and fades over 0.8 s; a 20-character text waits 1.5 s and fades over 1.5
            // s, 3 s in all.
            float delay = 0.8f;
            if (text.Length > 15)
            {
                delay = 1.5f;
            }
            // Only the background fade carries the completion callback; the label tween has the
            // same timing and ends with it.
            gameObject.GetComponent<Image>().DOFade(0, delay).SetDelay(delay).SetEase(Ease.InQuart).OnComplete(Destroy);
            label.DOFade(0, delay).SetDelay(delay).SetEase(Ease.InQuart);
        }

        void onFinished()
        {
            gameObject.SetActive(false);
            gameObject.GetComponent<Image>().color = Color.white;
        }

        void Destroy()
        {
            GameObject.Destroy(gameObject);
        }

        public void alertText(string text)
        {
            label.color = Color.red;
            gameObject.SetActive(true);
            label.text = text;
            float delay = 0.8f;
            if (text.Length > 15)
            {
                delay = 1.5f;
            }
            gameObject.GetComponent<Image>().DOFade(0, delay).SetDelay(delay).SetEase(Ease.InQuart).OnComplete(Destroy);
            label.DOFade(0, delay).SetDelay(delay).SetEase(Ease.InQuart);
        }

        private static GameObject addNewContainer(Transform parent)
        {
            GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/Others/AlertContainer"));
            // Passing false keeps the prefab's local layout under the Canvas instead of its world
            // position.
            gameObject.transform.SetParent(parent, false);
            return gameObject;
        }
    }
}
