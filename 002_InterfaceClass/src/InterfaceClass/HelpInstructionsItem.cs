/*
 * Fills a help-list row from a config node: title, an introduction split into lines, an icon, and
 * a link. Clicking the row records an analytics event and opens the link.
 */
using System.Xml;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace InterfaceClass
{
    public class HelpInstructionsItem : ProductsItem
    {
        public string url;

        public HelpInstructionsItem(GameObject gameObject, XmlNode node) : base(gameObject)
        {
            titleLb.text = node.Attributes["Title"].Value;

            // Each '/' becomes a line break, so "a/b/c" shows as three lines. The parts are
            // appended to whatever text the prefab label already holds.
            string[] texts = node.Attributes["Introduction"].Value.Split('/');
            int len = texts.Length;
            for (int i = 0; i < len; ++i)
            {
                if (i != 0)
                {
                    contentLb.text += "\n";
                }
                contentLb.text += texts[i];
            }
            image.sprite = StaticFunctions.getSpriteInResources("Pics/HelpInstructionsPics/" + node.Attributes["SpriteName"].Value);
            url = node.Attributes["Url"].Value;
        }

        public override void btnClicked()
        {
            // The analytics event is recorded before the URL opens.
            Umeng.Analytics.Event("HelpInstruction");
            Application.OpenURL(url);
        }
    }
}
