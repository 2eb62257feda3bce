/*
 * Binds one row of a result list to an XML node. Six child labels, Label1 to Label6, are filled
 * from the node attributes named in contentsID. Clicking the row's button stores the node, its
 * index and a script name in GameManagerHelper, then loads GameScene. ScriptName is static, so
 * every row uses the value last assigned, at the moment of the click.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class ResultItem
    {
        public Button btn;
        public Text[] labels;

        public static string ScriptName;    // 控制生成此内容的子页面的加载脚本名


        public ResultItem(GameObject gameObject, XmlNode node,int index ,string[] contentsID)
        {
            this.btn = gameObject.GetComponent<Button>();
            this.labels = new Text[6];
            for(int i=1;i<=6;i++)
            {
                this.labels[i - 1] = gameObject.transform.Find("Label" +i).GetComponent<Text>();
                // contentsID needs at least six entries. An empty entry leaves that label's text
                // unchanged.
                if(contentsID[i-1].Length>0)
                {
                    if (contentsID[i - 1] == "A")
                    {
                        // The id "A" shows attribute m divided by 0.785, rounded to 3 places; for
                        // example, m = 1.57 gives 2 before rounding.
                        this.labels[i - 1].text = Algorithm.MathTools.RoundStr(double.Parse(node.Attributes["m"].Value) / 0.785, 3, false);
                        continue;
                    }
                    this.labels[i - 1].text = node.Attributes[contentsID[i - 1]].Value;
                }
            }
            this.btn.onClick.AddListener(delegate
            {
                // Read when the button is clicked, not when the row is built.
                if(ScriptName!=string.Empty)
                {
                    GameManagerHelper.ScriptName = "GameManager"+ ResultItem.ScriptName;
                    GameManagerHelper.node = node;                                                  //生成当前页面钢的一些所需加载数据
                    // index is captured by the closure, so each row reports the position it was
                    // created with.
                    GameManagerHelper.NodeIndex = index;
                    SceneManager.LoadScene("GameScene");
                }
                else
                {
                    new AlertContainer("无多余数据加载子程序", false);
                }
                
                
            }
            );
        }
    }

}
