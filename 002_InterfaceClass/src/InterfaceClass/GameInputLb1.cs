/*
 * Sets up a labelled input row from an XML node: a caption, an optional unit text, either a title
 * or an icon, and an initial display text. value reads and writes the text of the child "Label",
 * not the caption. The remaining overrides let callers resize, show, hide or replace the unit text
 * and change the title after setup. Every child lookup goes through objTransform.Find on each
 * access.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace InterfaceClass
{
    public class GameInputLb1 : GameItem
    {
        public GameInputLb1(GameObject gameObject) : base(gameObject)
        {
        }

        public Text titleLb
        {
            get { return this.objTransform.Find("TitleLb").GetComponent<Text>(); }
        }
        public Text label1
        {
            get { return this.objTransform.Find("Label1").GetComponent<Text>(); }
        }
        public Text label2
        {
            get { return this.objTransform.Find("Label2").GetComponent<Text>(); }
        }
        public Text label
        {
            get { return this.objTransform.Find("Label").GetComponent<Text>(); }
        }
        public Image image
        {
            get { return this.objTransform.Find("Image").GetComponent<Image>(); }
        }

        public override string value
        {
            get { return label.text; }
            set { label.text = value; }
        }

        public override void setElements(XmlNode node)
        {
            this.label1.text = node.Attributes["Label1"].Value;
            if(this.label1.text.Length>7)                                       // 标题文字数量多了，减小字体，适配显示
            {
                // A caption longer than 7 characters, such as one with 8, gets font size and
                // best-fit maximum 50.
                this.label1.fontSize = 50;
                this.label1.resizeTextMaxSize = 50;
            }
            if (node.Attributes["Label2"] != null)                              // 设置GameInputLb上单位的地方
            {
                this.label2.text = node.Attributes["Label2"].Value;
            }
            if (node.Attributes["TitleLabel"] != null)                          // xml节点中同时存在Label和TilteLable属性时，显示TitleLabel的值
            {
                this.image.gameObject.SetActive(false);
                this.titleLb.gameObject.SetActive(true);
                this.titleLb.text = node.Attributes["TitleLabel"].Value;
            }
            else
            {
                // Used only without TitleLabel, so SpriteName is required then. The image is not
                // re-enabled in this branch.
                this.image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            }
            // Without a Text attribute, the display label keeps its existing text.
            if (node.Attributes["Text"] != null)
            {
                this.label.text = node.Attributes["Text"].Value;
            }


            // Checked after Label2 is filled, so the unit text is set but hidden when units are
            // off. setUnitLbActive can show it again later.
            if (!SettingParas.isShowUnit)
            {
                this.label2.gameObject.SetActive(false);
            }
        }
        public override void setElementSpecialSize()
        {
            // Resizes the unit label only; the caption keeps the size chosen in setElements.
            label2.fontSize = 40;
            label2.resizeTextMaxSize = 40;
        }
        public override void setElementsWhenSpecial(string value)
        {
            // Replaces the title text, which is visible only if TitleLabel activated it during
            // setup.
            this.titleLb.text = value;
        }
        public override void setUnitLbActive(bool isActive)
        {
            label2.gameObject.SetActive(isActive);
        }
        public override void setUnitLbContent(string value)
        {
            this.label2.text = value;
        }

    }

}
