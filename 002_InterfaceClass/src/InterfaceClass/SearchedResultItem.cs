/*
 * Binds one search hit to a row with three labels: the parent node's Label, the node's first
 * attribute, and its mass as m or as m1;m2;m3. Clicking passes the node and its position among its
 * siblings to GameManagerHelper and loads GameScene. This happens only if the parent names a
 * Script. That script name is also copied into ResultItem.ScriptName, which is read by ResultItem
 * rows when they are clicked.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class SearchedResultItem
    {
        public Button btn;
        public Text[] labels;

        public static string ScriptName;    // 控制生成此内容的子页面的加载脚本名


        public SearchedResultItem(GameObject gameObject, XmlNode node)
        {
            this.btn = gameObject.GetComponent<Button>();
            this.labels = new Text[3];
            for (int i = 1; i <= 3; i++)
            {
                this.labels[i - 1] = gameObject.transform.Find("Label" + i).GetComponent<Text>();
            }

            // The parent element must carry a Label attribute.
            labels[0].text = node.ParentNode.Attributes["Label"].Value;                 // 节点的值
            // Read by position, so whichever attribute comes first in the XML is shown.
            labels[1].text = node.Attributes[0].Value;                                  // 节点名称
            if(node.Attributes["m"] != null)
            {
                labels[2].text = node.Attributes["m"].Value;                                // 节点重量m
            }
            else
            {
                // Without m, all three of m1, m2 and m3 must be present. They are joined with
                // semicolons, e.g. "1;2;3".
                labels[2].text = node.Attributes["m1"].Value +";"+ node.Attributes["m2"].Value+";"+node.Attributes["m3"].Value ;       // 节点重量m123
            }
            

            this.btn.onClick.AddListener(delegate
            {
                if (node.ParentNode.Attributes["Script"] != null)
                {
                    GameManagerHelper.ScriptName = "GameManager" + node.ParentNode.Attributes["Script"].Value;
                    ResultItem.ScriptName = node.ParentNode.Attributes["Script"].Value;
                    GameManagerHelper.node = node;                                                  //生成当前页面钢的一些所需加载数据
                    GameManagerHelper.NodeIndex = 0;
                    // Counts every preceding sibling node of any kind, so the third child gets
                    // index 2.
                    for (XmlNode previous = node.PreviousSibling; previous != null; previous = previous.PreviousSibling)
                    {
                        GameManagerHelper.NodeIndex++;
                    }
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
