/*
 * Wraps a two-button alert prefab, which is created under the scene's Canvas as soon as the object
 * is made. The caller sets the text, may relabel the buttons, and hooks actions to them through
 * addListener1 and addListener2. When isCloseWhenClicked is true, each button first runs destroy2.
 * Listeners added later still run afterwards, because Unity's Destroy only takes effect at the end
 * of the frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 两个按钮的对话框：Btn1为取消（或setElement给出的操作），Btn2为确定。
    /// </summary>
    public class AlertWindow
    {
        public GameObject gameObject;
        private Text label;
        private Button btn1;
        private Button btn2;

        /// <summary>
        /// isCloseWhenClicked: 点击任一按钮后对话框自行关闭；removeListeners后由调用者用destroy2关闭。
        /// </summary>
        public AlertWindow(bool isCloseWhenClicked)
        {
            // The scene needs an active object named Canvas, and the prefab needs children named
            // Label, Btn1 and Btn2. Otherwise Find returns null and the constructor throws.
            gameObject = Object.Instantiate((GameObject)Resources.Load("Prefabs/Others/AlertWindow"));
            gameObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
            label = gameObject.transform.Find("Label").GetComponent<Text>();
            btn1 = gameObject.transform.Find("Btn1").GetComponent<Button>();
            btn2 = gameObject.transform.Find("Btn2").GetComponent<Button>();
            // These listeners are added before any caller's listeners, so the window is marked for
            // destruction before the caller's action runs on the same click.
            if (isCloseWhenClicked)
            {
                btn1.onClick.AddListener(destroy2);
                btn2.onClick.AddListener(destroy2);
            }
        }

        public void setElement(string text)
        {
            label.text = text;
        }

        //Btn1改为执行button1Text所示的操作，Btn2则为取消
        public void setElement(string text, string button1Text)
        {
            label.text = text;
            btn1.GetComponentInChildren<Text>().text = button1Text;
            // Btn2 becomes a plain cancel button. With isCloseWhenClicked it only closes the
            // window.
            btn2.GetComponentInChildren<Text>().text = "取消";
        }

        public void setLabelBigSize()
        {
            label.fontSize = 56;
            // The best-fit maximum is raised together with the size, so a label that uses best fit
            // can still reach 56.
            label.resizeTextMaxSize = 56;
        }

        public void addListener1(UnityAction unityAction)
        {
            btn1.onClick.AddListener(unityAction);
        }

        public void addListener2(UnityAction unityAction)
        {
            btn2.onClick.AddListener(unityAction);
        }

        public void removeListeners()
        {
            // This also removes the destroy2 listeners added by the constructor. After this the
            // window no longer closes itself, and the caller must call destroy2.
            btn1.onClick.RemoveAllListeners();
            btn2.onClick.RemoveAllListeners();
        }

        public void destroy2()
        {
            Object.Destroy(gameObject);
        }
    }
}
