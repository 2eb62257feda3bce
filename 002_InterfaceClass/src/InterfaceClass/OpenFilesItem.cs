/*
 * Builds one row of the open-files list from a saved file's SaveFile node, with a thumbnail from
 * Pics/SavePics. Clicking the row stores the file name and script name in static fields and loads
 * the saved scene. The delete button confirms and then removes both the file and its row.
 */
using System;
using System.IO;
using System.Xml;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class OpenFilesItem : ProductsItem
    {
        public string fileName
        {
            get
            {
                // For example, typeValue "A" and timeValue "123" give "/A.123.xml", which is
                // resolved against the persistent data path.
                return "/" + typeValue + "." + timeValue + ".xml";
            }
        }

        public string typeValue;
        public string timeValue;
        public string sceneName;

        public Button deleteBtn;

        public OpenFilesItem(GameObject gameObject, XmlNode node) : base(gameObject)
        {
            typeValue = node.Attributes["Type"].Value;
            timeValue = node.Attributes["Date"].Value;
            string time = StaticFunctions.getTimeStr(timeValue);
            titleLb.text = node.Attributes["FileName"].Value;
            contentLb.text = "类别：" + node.Attributes["TypeStr"].Value + "\n收藏日期："
            + time;

            image.sprite = StaticFunctions.getSpriteInResources("Pics/SavePics/" + node.Attributes["SpriteStr"].Value);

            deleteBtn = gameObject.transform.Find("DeleteBtn").transform.GetComponent<Button>();
            deleteBtn.onClick.AddListener(deleteBtnClicked);

            if (node.Attributes["Scene"] == null)
            {
                sceneName = "GameScene";
            }
            else
            {
                sceneName = node.Attributes["Scene"].Value;
                // A saved Scene value of "GameScene2" is mapped to GameScene_Surveying; any other
                // value is used as written.
                if (node.Attributes["Scene"].Value == "GameScene2")
                {
                    sceneName = "GameScene_Surveying";
                }
            }
        }

        public override void btnClicked()
        {
            // Unlike a collections row, this sets only the file and script names and looks up no
            // data node.
            SettingParas.fileName = fileName;
            GameManagerHelper.ScriptName = "GameManager" + typeValue;
            SceneManager.LoadScene(sceneName);
        }

        public void deleteBtnClicked()
        {
            var newView = new AlertWindow(true);
            newView.removeListeners();
            newView.setElement("确定删除该文件吗？");
            newView.setLabelBigSize();

            var productsContainer = GameObject.Find("ProductsContainer");
            // The list is hidden while the dialog is open; each handler shows it again.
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
                // The row is removed only when the file is found; the dialog is closed either way.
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
