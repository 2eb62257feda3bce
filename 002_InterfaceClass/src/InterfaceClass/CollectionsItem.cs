/*
 * Builds one row of the collections list from a saved file's SaveFile node. Clicking the row
 * writes the file name and script names into static fields, optionally looks up a data node by
 * index, and loads the stored scene. The delete button asks for confirmation and then removes the
 * file from the persistent data path along with its row.
 */
using System;
using System.Xml;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

namespace InterfaceClass
{
    public class CollectionsItem : ProductsItem
    {
        public string fileName
        {
            get
            {
                // For example, typeValue "A" and timeValue "123" give "/A.123.xml". Opening the
                // row stores this name, and deleting appends it to the persistent data path.
                return "/" + typeValue + "." + timeValue + ".xml";
            }
        }

        public string typeValue;
        public string timeValue;
        public string sceneName;

        public Button deleteBtn;

        /// <summary>
        /// -1 stands for a node without a NodeIndex attribute, and btnClicked then skips the data
        /// lookup.
        /// </summary>
        public int nodeIndex = -1;

        public CollectionsItem(GameObject gameObject, XmlNode node) : base(gameObject)
        {
            if (node.Attributes["NodeIndex"] != null)
            {
                nodeIndex = int.Parse(node.Attributes["NodeIndex"].Value);
            }
            else
            {
                nodeIndex = -1;
            }

            typeValue = node.Attributes["Type"].Value;
            timeValue = node.Attributes["Date"].Value;
            string time = StaticFunctions.getTimeStr(timeValue);
            titleLb.text = node.Attributes["FileName"].Value;
            contentLb.text = "类别：" + node.Attributes["TypeStr"].Value + "\n收藏日期：" + time;

            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteStr"].Value);

            deleteBtn = gameObject.transform.Find("DeleteBtn").transform.GetComponent<Button>();
            deleteBtn.onClick.AddListener(deleteBtnClicked);

            // The Scene attribute is optional, and an item without it opens GameScene.
            if(node.Attributes["Scene"] == null)
            {
                sceneName = "GameScene";
            } else {
                sceneName = node.Attributes["Scene"].Value;
            }
        }

        public override void btnClicked()
        {
            // These static values are set before the scene load so the loaded scene can read them.
            SettingParas.fileName = fileName;
            GameManagerHelper.ScriptName = "GameManager" + typeValue;
			ResultItem.ScriptName = typeValue;
            
            if(nodeIndex != -1)
            {
                XmlDocument xmlDocument = new XmlDocument();
                TextAsset textAsset = (TextAsset)Resources.Load("Xmls/Data/" + typeValue, typeof(TextAsset));
                xmlDocument.Load(new StringReader(textAsset.text));
                // nodeIndex counts the children of the Contents root in the Xmls/Data resource
                // named after the type, so an index of 2 selects the third child.
                XmlNodeList nodeList = xmlDocument.SelectSingleNode("Contents").ChildNodes;
                GameManagerHelper.node = nodeList[nodeIndex];
                GameManagerHelper.NodeIndex = nodeIndex;
            }

            SceneManager.LoadScene(sceneName);
        }

        public void deleteBtnClicked()
        {
            var newView = new AlertWindow(true);
            newView.removeListeners();
            newView.setElement("确定删除该文件吗？");
            newView.setLabelBigSize();

            var productsContainer = GameObject.Find("ProductsContainer");
            // The list stays hidden while the confirmation is open, and both handlers show it
            // again.
            productsContainer.SetActive(false);

            newView.addListener1(() =>
            {
                productsContainer.SetActive(true);
                newView.destroy2();
            });
            newView.addListener2(() =>
            {
                productsContainer.SetActive(true);
                string path = Application.persistentDataPath + fileName;
                // The row is destroyed only if the file existed; the dialog closes in either case.
                if (File.Exists(path))
                {
                    File.Delete(path);
                    GameObject.Destroy(gameObject);
                }

                newView.destroy2();
            });

        }
    }
}
