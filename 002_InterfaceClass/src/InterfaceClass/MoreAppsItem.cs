/*
 * Fills an app-list row from a config node: title, a multi-line introduction, an icon and an
 * Android link. A node of type "B" gets a smaller title size cap. Clicking the row records an
 * analytics event and opens the link.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Xml;

namespace InterfaceClass
{
    public class MoreAppsItem : ProductsItem
    {
        public string url;

        public MoreAppsItem(GameObject gameObject, XmlNode node) : base(gameObject)
        {
            titleLb.text = node.Attributes["Title"].Value;

            // Splitting on '/' turns "x/y" into two lines.
            string[] texts = node.Attributes["Introduction"].Value.Split('/');
            int len = texts.Length;
            for(int i = 0; i < len; ++i)
            {
                if (i != 0)
                {
                    contentLb.text += "\n";
                }
                contentLb.text += texts[i];
            }
            image.sprite = StaticFunctions.getSpriteInResources("Pics/AppPics/" + node.Attributes["SpriteName"].Value);
            switch (node.Attributes["Type"].Value)
            {
                case "B":
                    // This only caps best-fit text at 50; other types keep the prefab's limit.
                    titleLb.resizeTextMaxSize = 50;
                    break;
            }
            url = node.Attributes["AndroidUrl"].Value;
        }

        public override void btnClicked()
        {
            Umeng.Analytics.Event("MoreApps");
            Application.OpenURL(url);
        }
    }
}
