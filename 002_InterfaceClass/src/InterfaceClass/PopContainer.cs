/*
 * Reads a settings XML from Resources and builds one row object under the SettingsContainer
 * content for each child of GameScene/PopItems. Each row is a PopContainerItem subclass chosen by
 * the node's Type attribute. The base class offers setElement and addListiner overloads for bool,
 * string, int and plain actions, and each subclass overrides only the ones its control uses.
 * Callers get the rows back in XML order and set values and hook listeners on them by position.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    /// <summary>
    /// 设置面板（SettingsContainer）的各行，按XML中GameScene/PopItems的顺序生成。
    /// </summary>
    public static class PopContainerFactory
    {
        public static PopContainerItem[] createPopItems(string url)
        {
            // If no text asset exists at url, Load returns null and reading text throws.
            TextAsset textAsset = (TextAsset)Resources.Load(url, typeof(TextAsset));
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(new StringReader(textAsset.text));

            Transform contentTransform = GameObject.Find("Canvas").transform.Find("SettingsContainer/ScrollRect/Content");
            // Every child node must be an element with a Type attribute. Nodes without attributes,
            // such as comments, make the Attributes lookup throw.
            XmlNodeList nodes = xmlDoc.SelectSingleNode("GameScene/PopItems").ChildNodes;
            PopContainerItem[] popItems = new PopContainerItem[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                // Type也是Prefabs/PopItems下的预制体名
                string typeStr = nodes[i].Attributes["Type"].Value;
                GameObject itemObj = addNewItem(contentTransform, typeStr);
                // Type must be one of these four names. Any other leaves popItems[i] null, and the
                // setElements call below then throws.
                switch (typeStr)
                {
                    case "Toggle":
                        popItems[i] = new PopToggleItem(itemObj);
                        break;
                    case "Input":
                        popItems[i] = new PopInputItem(itemObj);
                        break;
                    case "Dropdown":
                        popItems[i] = new PopDropdownItem(itemObj);
                        break;
                    case "Button":
                        popItems[i] = new PopButtonItem(itemObj);
                        break;
                }
                popItems[i].setElements(nodes[i]);
            }
            return popItems;
        }

        private static GameObject addNewItem(Transform parent, string name)
        {
            GameObject newItemObj = Object.Instantiate((GameObject)Resources.Load("Prefabs/PopItems/" + name));
            // Passing false drops the prefab's world position, so the row is laid out by the
            // Content parent.
            newItemObj.transform.SetParent(parent, false);
            return newItemObj;
        }
    }

    //设置面板元素基类
    public class PopContainerItem
    {
        public GameObject gameObject;

        public PopContainerItem(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public Text label
        {
            // Each row prefab needs a child named Label with a Text component, and it is looked up
            // on every access.
            get { return gameObject.transform.Find("Label").GetComponent<Text>(); }
        }

        public virtual void setElements(XmlNode node)
        {
            label.text = node.Attributes["Label"].Value;
        }

        /// <summary>
        /// The base overloads do nothing, so calling an overload a row does not override is
        /// silently ignored. For example, setElement(5) on a toggle row changes nothing.
        /// </summary>
        public virtual void setElement(bool value)
        { }

        public virtual void setElement(string value)
        { }

        public virtual void setElement(int value)
        { }

        public virtual void addListiner(UnityAction unityAction)
        { }

        public virtual void addListiner(UnityAction<bool> unityAction)
        { }

        public virtual void addListiner(UnityAction<string> unityAction)
        { }

        public virtual void addListiner(UnityAction<int> unityAction)
        { }
    }

    //开关，如是否显示单位
    public class PopToggleItem : PopContainerItem
    {
        public PopToggleItem(GameObject gameObject) : base(gameObject)
        {
        }

        public Toggle toggle
        {
            get { return gameObject.transform.Find("Toggle").GetComponent<Toggle>(); }
        }

        public override void setElement(bool value)
        {
            // In Unity, setting isOn raises onValueChanged when the value changes, so a listener
            // added before this call runs on it too.
            toggle.isOn = value;
        }

        public override void addListiner(UnityAction<bool> unityAction)
        {
            toggle.onValueChanged.AddListener(unityAction);
        }
    }

    //输入，如小数位数；输入结束时回调
    public class PopInputItem : PopContainerItem
    {
        public PopInputItem(GameObject gameObject) : base(gameObject)
        {
        }

        public InputField input
        {
            get { return gameObject.transform.Find("Input").GetComponent<InputField>(); }
        }

        public override void setElements(XmlNode node)
        {
            base.setElements(node);
            // InputType is optional. Without it the field keeps the prefab's input type.
            if (node.Attributes["InputType"] != null)
            {
                StaticFunctions.setInputType(input, node.Attributes["InputType"].Value);
            }
        }

        public override void setElement(string value)
        {
            // Setting text from code does not raise onEndEdit, so the listener below only runs
            // when the user finishes editing.
            input.text = value;
        }

        public override void addListiner(UnityAction<string> unityAction)
        {
            input.onEndEdit.AddListener(unityAction);
        }
    }

    //下拉框，如单位选择；选项按Options的顺序，序号即单位的枚举值
    public class PopDropdownItem : PopContainerItem
    {
        public PopDropdownItem(GameObject gameObject) : base(gameObject)
        {
        }

        public Dropdown dropdown
        {
            get { return gameObject.transform.Find("Dropdown").GetComponent<Dropdown>(); }
        }

        public override void setElements(XmlNode node)
        {
            base.setElements(node);
            // Options are appended after any options the prefab already has. For example,
            // "mm|cm|m" adds three options, with indices 0 to 2 after them, and "a||b" adds an
            // empty middle option.
            foreach (string option in node.Attributes["Options"].Value.Split('|'))
            {
                dropdown.options.Add(new Dropdown.OptionData(option));
            }
            // Adding to the options list does not update the caption, so it is refreshed here.
            dropdown.RefreshShownValue();
        }

        public override void setElement(int value)
        {
            // Assigning value raises onValueChanged when the index changes, so listeners already
            // added run on this call.
            dropdown.value = value;
            dropdown.RefreshShownValue();
        }

        public override void addListiner(UnityAction<int> unityAction)
        {
            dropdown.onValueChanged.AddListener(unityAction);
        }
    }

    //按钮，如主界面设置菜单的各项
    public class PopButtonItem : PopContainerItem
    {
        public PopButtonItem(GameObject gameObject) : base(gameObject)
        {
        }

        public override void addListiner(UnityAction unityAction)
        {
            // The Button sits on the row object itself, not on a child.
            gameObject.GetComponent<Button>().onClick.AddListener(unityAction);
        }
    }
}
