/*
 * Populates the scrolling lists of product rows and defines their shared base class. For app and
 * help rows, the factory reads MainSceneConfig from Resources. For the other types, it reads every
 * file in the persistent data path, newest first, instantiates the matching prefab under the
 * list's Content transform, and lets the row class fill it in. ProductsItem finds a row's child
 * widgets by name on each access and wires the row's button to an overridable click handler.
 */
using System.IO;
using System.Linq;
using System.Xml;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InterfaceClass
{
    public static class ProductsItemFactory
    {
        /// <summary>
        /// Only four types create rows: MoreAppsItem, HelpInstructionsItem, OpenFilesItem and
        /// CollectionsItem. The other values fall into the file branch, which loads each file but
        /// adds nothing.
        /// </summary>
        public enum ProductsItemType
        {
            MoreAppsItem,
            OpenFilesItemInMainScene,
            SaveFilesItem,
            OpenFilesItem,
            CollectionsItem,
            HelpInstructionsItem,
        }

        public static void createProductsItems(ProductsItemType itemType)
        {
            if (itemType == ProductsItemType.MoreAppsItem)
            {
                // Unlike the other two branches, this one does not activate its container.
                Transform contents = GameObject.Find("Canvas").transform.
                    Find("MoreAppsContainer/ScrollRect/Content").transform;

                TextAsset textAsset = (TextAsset)Resources.Load("Xmls/MainSceneConfig", typeof(TextAsset));
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(new StringReader(textAsset.text));

                XmlNodeList nodeList = xmlDocument.SelectSingleNode("GameScene/MoreProductsItems").ChildNodes;
                int len = nodeList.Count;
                for (int i = 0; i < len; ++i)
                {
                    GameObject itemObject = addNewAppItem(contents);
                    new MoreAppsItem(itemObject, nodeList[i]);
                }
            }
            else if (itemType == ProductsItemType.HelpInstructionsItem)
            {
                Transform contents = GameObject.Find("Canvas").transform.
                    Find("HelpInstructionsContainer/ScrollRect/Content").transform;

                TextAsset textAsset = (TextAsset)Resources.Load("Xmls/MainSceneConfig", typeof(TextAsset));
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(new StringReader(textAsset.text));

                XmlNodeList nodeList = xmlDocument.SelectSingleNode("GameScene/HelpInstructionsItems").ChildNodes;
                int len = nodeList.Count;
                for (int i = 0; i < len; ++i)
                {
                    GameObject itemObject = addNewHelpInstructionItem(contents);
                    new HelpInstructionsItem(itemObject, nodeList[i]);
                }

                // The Content's grandparent is the container itself, which is shown once its rows
                // exist.
                contents.parent.parent.gameObject.SetActive(true);
            }
            else
            {
                Transform canvasTrans = GameObject.Find("Canvas").transform;
                Transform contents = canvasTrans.Find("ProductsContainer/ScrollRect/Content").transform;

                // Files arrive sorted by the timestamp in their names, newest first.
                string[] files = getFileNamesInPersistentPath();
                int len = files.Length;
                XmlDocument xmlDocument = new XmlDocument();
                for (int i = 0; i < len; ++i)
                {
                    // Each Load replaces the previous contents, and every file is expected to have
                    // a SaveFile root.
                    xmlDocument.Load(files[i]);
                    XmlNode node = xmlDocument.SelectSingleNode("SaveFile");

                    if (itemType == ProductsItemType.OpenFilesItem)
                    {
                        GameObject itemObject = addNewOpenFileItem(contents);
                        new OpenFilesItem(itemObject, node);
                    }
                    else if (itemType == ProductsItemType.CollectionsItem)
                    {
                        GameObject itemObject = addNewOpenFileItem(contents);
                        new CollectionsItem(itemObject, node);
                    }
                }

                contents.parent.parent.gameObject.SetActive(true);
            }
        }

        private static GameObject addNewAppItem(Transform parent)
        {
            GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/ProductsContainer/AppItem"));
            gameObject.transform.SetParent(parent, false);
            return gameObject;
        }

        private static GameObject addNewOpenFileItem(Transform parent)
        {
            GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/ProductsContainer/OpenFileItem"));
            gameObject.transform.SetParent(parent, false);
            return gameObject;
        }

        private static GameObject addNewHelpInstructionItem(Transform parent)
        {
            GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefabs/ProductsContainer/HelpInstructionItem"));
            gameObject.transform.SetParent(parent, false);
            return gameObject;
        }

        /// <summary>
        /// Returns null when the directory does not exist.
        /// </summary>
        public static string[] getFileNamesInPersistentPath()
        {
            string path = Application.persistentDataPath;
            if (!Directory.Exists(path)) return null;

            string[] files = Directory.GetFiles(path);
            return ProductsItemFactory.OrderByDescending(files);
        }

        /// <summary>
        /// The files are sorted by the number before the extension. For example, X.20.xml, Y.35.xml
        /// and Z.20.xml give numbers [20,35,20], sorted as [35,20,20]. The result is Y, then X,
        /// then Z, so ties keep their original order.
        /// </summary>
        public static string[] OrderByDescending(string[] files)
        {
            int len = files.Length;
            long[] numbers = new long[len];
            string[] newFiles = new string[len];
            for (int i = 0; i < len; ++i)
            {
                string[] nameParts = files[i].Split('.');
                // The number is the second-to-last dot-separated part, which is the time part of a
                // "/Type.Time.xml" name.
                numbers[i] = long.Parse(nameParts[nameParts.Length - 2]);
            }
                
            long[] newNumbers = numbers.OrderByDescending(x => x).ToArray();
                
            for (int i = 0; i < len; ++i)
            {
                // A file that is placed has its number cleared, so an equal number maps to the next
                // file carrying it.
                int index = getIndex(newNumbers[i], numbers);
                newFiles[i] = files[index];
                numbers[index] = long.MinValue;
            }
                
            return newFiles;
        }

        /// <summary>
        /// Returns the first index holding the number, or 0 when none does.
        /// </summary>
        public static int getIndex(long number, long[] numbers)
        {
            int len = numbers.Length;
            for (int i = 0; i < len; ++i)
            {
                if (number == numbers[i])
                {
                    return i;
                }
            }

            return 0;
        }
    }

    public class ProductsItem
    {
        public GameObject gameObject;

        public ProductsItem(GameObject gameObject)
        {
            this.gameObject = gameObject;
            // The delegate is bound to the virtual method, so a click runs the subclass override,
            // and only after construction has finished.
            btn.onClick.AddListener(btnClicked);
        }

        //MARK: 提取控件
        public Image image
        {
            get
            {
                // Each access searches the children again, so the prefab must keep these child
                // names.
                return gameObject.transform.
                    Find("Image").transform.GetComponent<Image>();
            }
        }

        public Button btn
        {
            get
            {
                return gameObject.transform.GetComponent<Button>();
            }
        }

        public Text titleLb
        {
            get
            {
                return gameObject.transform.
                    Find("TitleLb").transform.GetComponent<Text>();
            }
        }

        public Text contentLb
        {
            get
            {
                return gameObject.transform.
                Find("ContentLb").transform.GetComponent<Text>();
            }
        }

        /// <summary>
        /// The base row does nothing on click.
        /// </summary>
        public virtual void btnClicked()
        {

        }
    }
}
