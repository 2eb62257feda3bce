/*
 * Turns an XML node into a dropdown row with a caption, a title or icon, options, help texts and
 * an initial selection. The selection is exposed through selectedIndex and the shown caption
 * through value; both go straight to the Unity Dropdown. They are persisted as the SelectedIndex
 * and Value attributes by saveXmlElement and restored by loadXmlNode. The dropdown field is set
 * only by setElements, which therefore has to be called before the other members.
 */
using System.Xml;
using UnityEngine.Events;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameDropDown2 : GameItem
    {

        public GameDropDown2(UnityEngine.GameObject gameObject) : base(gameObject)
        {
        }

        /// <summary>
        /// Null until setElements looks up the child named "Dropdown".
        /// </summary>
        public Dropdown dropdown;
        public Text label1
        {
            get { return this.objTransform.Find("Label").GetComponent<Text>(); }
        }
        public Image image
        {
            get { return this.objTransform.Find("Image").GetComponent<Image>(); }
        }
        public Text titleLb
        {
            get { return this.objTransform.Find("TitleLb").GetComponent<Text>(); }
        }

        // 全选下拉框中的帮助提示内容
        string[] helpStrs
        {
            // The help array is stored on the DropdownCtrl found among the children, looked up
            // again on every get and set.
            get { return objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr; }
            set { objTransform.GetComponentInChildren<DropdownCtrl>().optionsHelpsStr = value; }
        }

        public override string value
        {
            get { return dropdown.captionText.text; }
            // Writes only the caption text; the selected index stays as it was.
            set { dropdown.captionText.text = value; }
        }
        public override int selectedIndex
        {
            get { return dropdown.value; }
            set { dropdown.value = value; }
        }

        public override void setElements(XmlNode node)
        {
            this.dropdown = objTransform.Find("Dropdown").GetComponent<Dropdown>();
            this.label1.text = node.Attributes["Label"].Value;
            if (node.Attributes["TitleLabel"] != null)     //xml节点中同时存在Label和TilteLable属性时，显示TitleLabel的值
            {
                this.titleLb.gameObject.SetActive(true);
                this.image.gameObject.SetActive(false);
                this.titleLb.text = node.Attributes["TitleLabel"].Value;
            }
            else
            {
                // This branch runs only without TitleLabel, so the node must then carry
                // SpriteName. The active states of the image and title are not changed here.
                this.image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            }

            if (node.Attributes["Options"].Value == string.Empty) { return; }                   // 无选项时。
            // Options are separated by '|', so "X|Y" yields two entries. An empty Options value
            // returns before the helps and the selection are set.
            string[] options = node.Attributes["Options"].Value.Split('|');

            foreach (string item in options)                                                    // 初始化下拉菜单的选项
            {
                // Added on top of any existing options rather than replacing them.
                this.dropdown.options.Add(new Dropdown.OptionData(item));
            }

            if (node.Attributes["OptionsHelps"] != null)                                        // 数组中有注释对应时
            {
                this.helpStrs = node.Attributes["OptionsHelps"].Value.Split('|');
            }
            else
            {
                // Sized to the option count, with null entries, when no help texts are given.
                this.helpStrs = new string[options.Length];
            }


            int index = 0;
            if (node.Attributes["SelectedIndex"] != null)
            {
                int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            }

            this.selectedIndex = index;
            // A SelectedIndex that is missing or unparsable selects option 0. Any other value must
            // be lower than options.Length, since it indexes the array directly.
            this.value = options[index];
        }

        public override void addListiner(UnityAction<int> unityAction)
        {
            // Listeners added here also fire whenever selectedIndex is later set to a different
            // index.
            dropdown.onValueChanged.AddListener(unityAction);
        }

        public override XmlElement saveXmlElement(XmlElement element)
        {
            element.SetAttribute("SelectedIndex", selectedIndex.ToString());
            element.SetAttribute("Value", value);
            return element;
        }
        public override void loadXmlNode(XmlNode node)
        {
            int index = 0;
            // Both SelectedIndex and Value must be present on the node. A non-numeric index
            // becomes 0.
            int.TryParse(node.Attributes["SelectedIndex"].Value, out index);
            this.selectedIndex = index;
            this.value = node.Attributes["Value"].Value;
        }
    }

}
