/*
 * Turns each menu XML node into a button made by MainManager. The button is labelled from the
 * node's Label1 attribute and wired to a virtual btnClicked that the subclasses override. Folder
 * items ask MainManager for the next menu level. List items store the node's ID and load the list
 * named by the node's Xml attribute. Calculation items hand "GameManager" plus the ID to
 * GameManagerHelper through a static field and then load GameScene.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 主界面的菜单项，由MainManager.createItem按节点的Type生成：A打开下一级菜单，SmallItemA打开型钢列表，
    /// B、C、SmallItemB直接打开计算界面。
    /// </summary>
    public class MainSceneItem
    {
        public GameObject gameObject;
        public XmlNode node;

        public MainSceneItem(XmlNode node, float delayTime)
        {
            this.node = node;
            // The node must carry Type, Label1 and, for the clicks below, ID. A missing attribute
            // makes the indexer return null, and reading Value throws.
            gameObject = MainManager.mainManager.addNewItem(node.Attributes["Type"].Value);
            gameObject.transform.Find("Label").GetComponent<Text>().text = node.Attributes["Label1"].Value;
            // The listener is bound to the virtual method, so a click runs the subclass override.
            // The base version does nothing.
            gameObject.GetComponent<Button>().onClick.AddListener(btnClicked);
        }

        public Image image
        {
            // The child is looked up on every access, so the prefab must have a child named Image
            // with an Image component.
            get { return gameObject.transform.Find("Image").GetComponent<Image>(); }
        }

        public virtual void btnClicked()
        { }

        //打开节点ID对应的计算界面GameManagerID
        protected void loadGameScene()
        {
            SettingParas.fileName = string.Empty;
            // The name is set before the scene loads because GameManagerHelper.Awake in the new
            // scene reads it. For example, ID "81" makes the script GameManager81.
            GameManagerHelper.ScriptName = "GameManager" + node.Attributes["ID"].Value;
            SceneManager.LoadScene("GameScene");
        }
    }

    public class MainSceneItemA : MainSceneItem
    {
        public MainSceneItemA(XmlNode node, float delayTime) : base(node, delayTime)
        {
            image.sprite = MainManager.mainManager.itemAImage;
        }

        public override void btnClicked()
        {
            MainManager.mainManager.loadNext(node);
        }
    }

    public class MainSceneItemB : MainSceneItem
    {
        public MainSceneItemB(XmlNode node, float delayTime) : base(node, delayTime)
        {
            image.sprite = MainManager.mainManager.itemBImage;
        }

        public override void btnClicked()
        {
            loadGameScene();
        }
    }

    /// <summary>
    /// MainSceneItemC adds nothing, so it takes B's sprite and opens the calculation screen like B.
    /// </summary>
    public class MainSceneItemC : MainSceneItemB
    {
        public MainSceneItemC(XmlNode node, float delayTime) : base(node, delayTime)
        {
        }
    }

    public class MainSceneSmallItemA : MainSceneItem
    {
        public MainSceneSmallItemA(XmlNode node, float delayTime) : base(node, delayTime)
        {
        }

        //列表中的数据行打开GameManagerID
        public override void btnClicked()
        {
            // The ID is stored before the list is built, so the rows created from it can read it.
            ResultItem.ScriptName = node.Attributes["ID"].Value;
            MainManager.mainManager.loadSmallItemsList(node.Attributes["Xml"].Value);
        }
    }

    /// <summary>
    /// Unlike MainSceneItemB, this sets no sprite, so the prefab's own image stays.
    /// </summary>
    public class MainSceneSmallItemB : MainSceneItem
    {
        public MainSceneSmallItemB(XmlNode node, float delayTime) : base(node, delayTime)
        {
        }

        public override void btnClicked()
        {
            loadGameScene();
        }
    }
}
