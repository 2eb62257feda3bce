/*
 * Builds a form screen from an XML resource. createGameScene loads the GameScene document and sets
 * the title. It then wires the help, return, settings, file, auto-save, calculate and clear
 * controls, each only when the GameManager object has a component for the matching interface. Next
 * it instantiates one prefab per GameItems child and wraps each in a GameItem subclass chosen by
 * its Type attribute; the wrapper then reads its own attributes in setElements. GameItem sets the
 * shared contract: a string value that subclasses map onto their UI fields, with XML save and load
 * built on that value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

namespace InterfaceClass
{
    public static class GameSceneFactory
    {
        /// <summary>
        /// Set by each createGameScene call to the main scroll view so other code can reach it; it
        /// stays null until the first call.
        /// </summary>
        public static ScrollRect scrollRect;

        //---------------------------------------------------------------------------
        //动态构建游戏场景
        public static GameItem[] createGameScene(string url)
        {
            //解析XML文件
            TextAsset textAsset = (TextAsset)Resources.Load(url, typeof(TextAsset));
            XmlDocument xmlDoc = new XmlDocument();
            // url is a Resources path to a TextAsset, given without extension; if no such asset
            // exists, Resources.Load returns null and reading its text fails here.
            xmlDoc.Load(new StringReader(textAsset.text));

            // The scene must hold an active object named Canvas with Cover,
            // MainContainer/ScrollRect, LogoContainer and the other children found below, because
            // GameObject.Find only sees active objects.
            Transform canvasTransform = GameObject.Find("Canvas").transform;
            GameObject cover = canvasTransform.Find("Cover").gameObject;
            scrollRect = canvasTransform.Find("MainContainer/ScrollRect").GetComponent<ScrollRect>();

            // The root element must be GameScene with a Label attribute; HelpImage, HelpUrl and
            // the other feature attributes are read only where their feature is used.
            XmlNode gameSceneNode = xmlDoc.SelectSingleNode("GameScene");
            //设置游戏场景标题
            string gameLabel = gameSceneNode.Attributes["Label"].Value;
            canvasTransform.Find("LogoContainer/Label").GetComponent<Text>().text = gameLabel;
            // Titles longer than nine characters drop to font size 40, and the best-fit maximum
            // gets the same cap so automatic resizing cannot grow them back.
            if (gameLabel.Length > 9)
            {
                canvasTransform.Find("LogoContainer/Label").GetComponent<Text>().fontSize = 40;
                canvasTransform.Find("LogoContainer/Label").GetComponent<Text>().resizeTextMaxSize = 40;
            }

            //创建帮助界面
            if (gameSceneNode.Attributes["HelpImage"] != null)
            {
                // Each feature block below depends on a component on the GameManager object that
                // implements the matching interface; without it that feature's button is left
                // unwired.
                IHelpCtrl helpCtrl = GameObject.Find("GameManager").GetComponent<IHelpCtrl>();
                if (helpCtrl != null)
                {
                    // HelpImage holds sprite names separated by '|', so "a|b|c" yields three help
                    // pages loaded from Pics/HelpImages.
                    string[] helpSpStrs = gameSceneNode.Attributes["HelpImage"].Value.Split('|');
                    // The help panel is created hidden under the canvas; the help button further
                    // down toggles it.
                    GameObject helpImage = addNewHelpImage(canvasTransform);

                    Sprite[] helpSps = new Sprite[helpSpStrs.Length];
                    for (int i = 0; i < helpSpStrs.Length; i++)
                    {
                        helpSps[i] = StaticFunctions.convertBytesToSprite("Pics/HelpImages/" + helpSpStrs[i], ImageStyle.HelpImage);
                    }

                    Image image = helpImage.GetComponent<Image>(); 
                    // Page one is shown at once. The previous button is not activated here, so it
                    // keeps the prefab's state until the next button is first clicked.
                    image.sprite = StaticFunctions.convertBytesToSprite("Pics/HelpImages/" + helpSpStrs[0], ImageStyle.HelpImage);

                    //若有复数帮助图，自动添加翻页按钮
                    if (helpSpStrs.Length > 1)
                    {
                        Button preBtn = helpImage.transform.Find("Btn1").GetComponent<Button>();
                        Button nextBtn = helpImage.transform.Find("Btn2").GetComponent<Button>();
                        Text pageLb = helpImage.transform.Find("Label").GetComponent<Text>();

                        nextBtn.gameObject.SetActive(true);
                        pageLb.gameObject.SetActive(true);
                        // The page label is one-based, so three pages start as "1/3".
                        pageLb.text = "1/" + helpSps.Length;
                        // Paging uses the shared GameManagerHelper.helpSpIndex, which this code
                        // expects to be 0 when the panel opens. With three pages at index 0, a
                        // click writes "2/3" and moves to index 1; on reaching index 2 the next
                        // button hides.
                        nextBtn.onClick.AddListener(() =>
                        {
                            pageLb.text = (GameManagerHelper.helpSpIndex + 2) + "/" + helpSps.Length;
                            image.sprite = helpSps[++GameManagerHelper.helpSpIndex];
                            preBtn.gameObject.SetActive(true);
                            if (GameManagerHelper.helpSpIndex == helpSps.Length - 1)
                            {
                                nextBtn.gameObject.SetActive(false);
                            }
                        });
                        preBtn.onClick.AddListener(() =>
                        {
                            // The label is written before the decrement, so the old zero-based
                            // index is already the new one-based page number. From index 1 of 3 it
                            // shows "1/3", moves to 0 and hides the previous button.
                            pageLb.text = (GameManagerHelper.helpSpIndex) + "/" + helpSps.Length;
                            image.sprite = helpSps[--GameManagerHelper.helpSpIndex];
                            nextBtn.gameObject.SetActive(true);
                            if (GameManagerHelper.helpSpIndex == 0)
                            {
                                preBtn.gameObject.SetActive(false);
                            }
                        });
                    }

                    Button helpBtn = canvasTransform.Find("LogoContainer/HelpBtn").GetComponent<Button>();
                    helpBtn.gameObject.SetActive(true);
                    helpBtn.onClick.AddListener(() => {
                        // The help button toggles the panel on each click instead of only opening
                        // it.
                        helpImage.SetActive(!helpImage.activeInHierarchy);
                    });

                    // HelpUrl is assigned in both branches, so a value left by a scene built
                    // earlier is replaced even when this scene has no HelpUrl.
                    if (gameSceneNode.Attributes["HelpUrl"] != null)
                    {
                        GameManagerHelper.HelpUrl = gameSceneNode.Attributes["HelpUrl"].Value;
                    }
                    else
                    {
                        GameManagerHelper.HelpUrl = string.Empty;
                    }
                }
            }

            //返回按钮
            IReturnCtrl returnCtrl = GameObject.Find("GameManager").GetComponent<IReturnCtrl>();
            if (returnCtrl != null)
            {
                Button returnBtn = canvasTransform.Find("LogoContainer/ReturnBtn").GetComponent<Button>();
                // The return button forwards directly to the controller's handler.
                returnBtn.onClick.AddListener(returnCtrl.returnBtnClicked);
            }

            //设置按钮
            ISetCtrl setCtrl = GameObject.Find("GameManager").GetComponent<ISetCtrl>();
            if (setCtrl != null)
            {
                Button setBtn = canvasTransform.Find("LogoContainer/SettingsBtn").GetComponent<Button>();
                // This listener only opens the settings container; it never closes it.
                setBtn.onClick.AddListener(() =>
                {
                    GameObject settingsContainer = canvasTransform.Find("SettingsContainer").gameObject;
                    if (!settingsContainer.activeInHierarchy)
                    {
                        settingsContainer.SetActive(true);
                    }
                });
            }

            //打开保存按钮
            ISaveCtrl saveCtrl = GameObject.Find("GameManager").GetComponent<ISaveCtrl>();
            if (saveCtrl != null)
            {
                // The scene Label becomes the save type. SaveSprite must exist whenever an
                // ISaveCtrl is present, because it is read without a null check.
                saveCtrl.typeStr = gameSceneNode.Attributes["Label"].Value;
                saveCtrl.spriteStr = gameSceneNode.Attributes["SaveSprite"].Value;

                Button fileBtn = canvasTransform.Find("LogoContainer/FileBtn").GetComponent<Button>();
                Transform fileContainerTransform = canvasTransform.Find("FileContainer");
                Button collectionsItemBtn = fileContainerTransform.Find("Content/OpenBtn").GetComponent<Button>();
                Button saveBtn = fileContainerTransform.Find("Content/SaveBtn").GetComponent<Button>();
                Button closeProductsBtn = canvasTransform.Find("ProductsContainer/Btn").GetComponent<Button>();

                collectionsItemBtn.onClick.AddListener(() =>
                {
                    // Old entries are cleared before the collection list is rebuilt.
                    // Object.Destroy is deferred to the end of the frame, so childCount and the
                    // GetChild indices stay stable during this loop.
                    Transform content = canvasTransform.Find("ProductsContainer/ScrollRect/Content");
                    for (int i = 0, len = content.childCount; i < len; i++)
                    {
                        Object.Destroy(content.GetChild(i).gameObject);
                    }

                    fileContainerTransform.gameObject.SetActive(false);
                    // The cover is shown behind the product list; closeProductsBtn hides both
                    // together.
                    cover.SetActive(true);
                    ProductsItemFactory.createProductsItems(ProductsItemFactory.ProductsItemType.CollectionsItem);
                });
                saveBtn.onClick.AddListener(() =>
                {
                    fileContainerTransform.gameObject.SetActive(false);
                    // Records an analytics event, then saves with an empty name; the ISaveCtrl
                    // implementation decides how to handle that name.
                    Umeng.Analytics.Event("SaveFile");//友盟统计
                    saveCtrl.saveFile(string.Empty);
                });
                closeProductsBtn.onClick.AddListener(() =>
                {
                    canvasTransform.Find("ProductsContainer").gameObject.SetActive(false);
                    cover.SetActive(false);
                });
                fileBtn.onClick.AddListener(() =>
                {
                    Umeng.Analytics.Event("FileBtn");//友盟统计

                    //如果非高级账户，提示购买高级账户
                    if (SettingParas.isSeniorAccount)
                    {
                        if (!fileContainerTransform.gameObject.activeInHierarchy)
                        {
                            fileContainerTransform.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        AlertWindow alertWindow = new AlertWindow(true);
                        alertWindow.setElement("打开保存为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
                        alertWindow.setLabelBigSize();
                        alertWindow.addListener1(() =>
                        {
                            GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
                        });
                    }
                });
            }

            //自动保存读取
            IAutoSaveCtrl autoSaveCtrl = GameObject.Find("GameManager").GetComponent<IAutoSaveCtrl>();
            // The load prompt needs four things: auto-save turned on, an IAutoSaveCtrl present,
            // SettingParas.fileName equal to string.Empty, and an existing auto-save file.
            // Listener 2 loads that file and listener 1 starts a new one.
            if (SettingParas.isAutoSave && autoSaveCtrl!=null&& SettingParas.fileName == string.Empty && autoSaveCtrl.isAutoFileExist)
            {
                AlertWindow alertWindow = new AlertWindow(true);
                alertWindow.setElement("是否载入上一次编辑的数据?");
                alertWindow.setLabelBigSize();
                alertWindow.addListener2(() =>
                {
                    autoSaveCtrl.autoLoadFile();
                });
                alertWindow.addListener1(() =>
                {
                    autoSaveCtrl.createNewFile();
                });
            }

            //创建计算界面元素
            ICalculateCtrl calculateCtrl = GameObject.Find("GameManager").GetComponent<ICalculateCtrl>();
            if (calculateCtrl != null)
            {
                // Instruction elements are set up once while the scene is built, before the
                // calculate button is wired.
                calculateCtrl.setInstructElements();

                Button calculateBtn = canvasTransform.Find("MainContainer/CalculateBtn").GetComponent<Button>();
                calculateBtn.onClick.AddListener(() =>
                {
                    calculateCtrl.calculateBtnClicked();
                });
            }

            //重置按钮
            IClearCtrl clearCtrl = GameObject.Find("GameManager").GetComponent<IClearCtrl>();
            if (clearCtrl != null)
            {
                Button clearBtn = canvasTransform.Find("MainContainer/BottomContainer/ClearBtn").GetComponent<Button>();
                clearBtn.onClick.AddListener(clearCtrl.clearBtnClicked);
            }

            // Items are added under the scroll view's Content, whose VerticalLayoutGroup stacks
            // them in XML order.
            Transform contentTransform = GameObject.Find("Canvas").transform.Find("MainContainer/ScrollRect/Content");
            XmlNode gameItemsNode = gameSceneNode.SelectSingleNode("GameItems");

            //读取元素间距设置
            if (gameItemsNode.Attributes["Spacing"] != null)
            {
                VerticalLayoutGroup layoutGroup = contentTransform.GetComponent<VerticalLayoutGroup>();
                float spacing = 10f;
                // TryParse writes its out value in every case, so an unparsable Spacing gives 0,
                // not the 10 set above; when the attribute is absent, the prefab's spacing is
                // kept.
                float.TryParse(gameItemsNode.Attributes["Spacing"].Value, out spacing);
                layoutGroup.spacing = spacing;
            }

            // Each child node of GameItems becomes one item in document order, and the returned
            // array matches that order index for index.
            XmlNodeList itemsNodeList = gameItemsNode.ChildNodes;
            int itemNum = itemsNodeList.Count;
            GameItem[] gameItems = new GameItem[itemNum];

            for (int i = 0; i < itemNum; i++)
            {
                string typeStr = itemsNodeList[i].Attributes["Type"].Value;
                // The Type text picks both the wrapper class and the prefab
                // Prefabs/GameItems/<Type>, so each case string must match a prefab name exactly,
                // including case.
                switch (typeStr)
                {
                    case "Label1":
                        gameItems[i] = new GameLabel1(addNewItem(contentTransform, typeStr));
                        break;
                    case "Input1":
                        gameItems[i] = new GameInput1(addNewItem(contentTransform, typeStr));
                        break;
                    case "Input2":
                        gameItems[i] = new GameInput2(addNewItem(contentTransform, typeStr));
                        break;
                    case "InputLb1":
                        gameItems[i] = new GameInputLb1(addNewItem(contentTransform, typeStr));
                        break;
                    case "InputLb2":
                        gameItems[i] = new GameInputLb2(addNewItem(contentTransform, typeStr));
                        break;
                    case "Inputs1":
                        gameItems[i] = new GameInputs1(addNewItem(contentTransform, typeStr));
                        break;
                    case "Inputs2":
                        gameItems[i] = new GameInputs2(addNewItem(contentTransform, typeStr));
                        break;
                    case "Dropdown1":
                        gameItems[i] = new GameDropDown1(addNewItem(contentTransform, typeStr));
                        break;
                    case "Dropdown2":
                        gameItems[i] = new GameDropDown2(addNewItem(contentTransform, typeStr));
                        break;
                    case "Empty1":
                        gameItems[i] = new GameEmpty1(addNewItem(contentTransform, typeStr));
                        break;
                    case "Empty2":
                        gameItems[i] = new GameEmpty2(addNewItem(contentTransform, typeStr));
                        break;
                    case "Empty3":
                        gameItems[i] = new GameEmpty3(addNewItem(contentTransform, typeStr));
                        break;
                }
                // setElements runs after the prefab is parented, so the wrapper finds its child
                // objects and fills them from the same XML node.
                gameItems[i].setElements(itemsNodeList[i]);
            }

            return gameItems;
        }

        /// <summary>
        /// Splits the three-part "a-b-c" text from GameInputs1 and GameInputs2 into numbers:
        /// "12-30-5" gives {12, 30, 5}. A part that fails to parse becomes 0, since TryParse writes
        /// 0 on failure, and the text must have at least three parts.
        /// </summary>
        public static double[] getSexagesimalValues(string inputsValue)
        {
            double[] inputsValues = new double[3];

            string[] strs = inputsValue.Split('-');
            for (int i = 0; i < 3; i++)
            {
                double.TryParse(strs[i], out inputsValues[i]);
            }

            return inputsValues;
        }

        /// <summary>
        /// Same as the overload below, but the sprite is also set from Pics/HelpImages before the
        /// panel is hidden.
        /// </summary>
        private static GameObject addNewHelpImage(Transform parent, string spriteName)
        {
            GameObject newHelpImageObj = Object.Instantiate((GameObject)Resources.Load("Prefabs/Others/HelpImage"));
            newHelpImageObj.transform.SetParent(parent, false);
            newHelpImageObj.GetComponent<Image>().sprite = StaticFunctions.convertBytesToSprite("Pics/HelpImages/" + spriteName, ImageStyle.HelpImage);
            newHelpImageObj.SetActive(false);
            return newHelpImageObj;
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the prefab's local layout under the
        /// canvas; the panel is then hidden until the help button shows it.
        /// </summary>
        private static GameObject addNewHelpImage(Transform parent)
        {
            GameObject newHelpImageObj = Object.Instantiate((GameObject)Resources.Load("Prefabs/Others/HelpImage"));
            newHelpImageObj.transform.SetParent(parent, false);
            newHelpImageObj.SetActive(false);
            return newHelpImageObj;
        }

        private static GameObject addNewItem(Transform parent, string name)
        {
            // The prefab path is built from the item's Type name, and the new object keeps its
            // prefab-local layout inside the parent.
            GameObject newItemObj = Object.Instantiate((GameObject)Resources.Load("Prefabs/GameItems/" + name));
            newItemObj.transform.SetParent(parent, false);
            return newItemObj;
        }
    }

    //界面元素基类
    public class GameItem
    {
        /// <summary>
        /// The instantiated prefab that this wrapper reads and writes; subclasses look up their
        /// children under it by name.
        /// </summary>
        public GameObject gameObject;

        public GameItem(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public Transform objTransform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Both properties are plain auto-properties in the base. Subclasses override value to map
        /// it onto their UI, so saving and loading go through the visible fields.
        /// </summary>
        public virtual int selectedIndex
        {
            set; get;
        }

        public virtual string value
        {
            set; get;
        }

        public virtual void setElements(XmlNode node)
        { }//设置界面元素参数

        public virtual void setElementsWhenSpecial(string value)
        { }//从外部设置特殊参数

        public virtual void setElementSpecialSize()
        { }//设置界面元素的特殊大小

        public virtual void setAvtive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }//设置元素是否被激活

        /// <summary>
        /// Writes the current value into the caller's element as a Value attribute and returns that
        /// same element; loadXmlNode reverses this and requires the attribute.
        /// </summary>
        public virtual XmlElement saveXmlElement(XmlElement element)
        {
            element.SetAttribute("Value", value);
            return element;
        }//保存界面元素

        public virtual void loadXmlNode(XmlNode node)
        {
            value = node.Attributes["Value"].Value;
        }//读取界面元素

        /// <summary>
        /// Both listener hooks do nothing in the base; GameInput1 and GameInput2 override only the
        /// string version.
        /// </summary>
        public virtual void addListiner(UnityEngine.Events.UnityAction<int> unityAction)
        { }

        public virtual void addListiner(UnityEngine.Events.UnityAction<string> unityAction)
        { }

        public virtual void setUnitLbActive(bool isActive)
        { }

        public virtual void setUnitLbContent(string value)
        { }
    }

    //空的GameItem
    public class GameEmpty1 : GameItem
    {
        public GameEmpty1(GameObject gameObject) : base(gameObject)
        {
        }

        /// <summary>
        /// Empty items only take up layout space from their prefab: they read nothing from XML and
        /// keep the base value.
        /// </summary>
        public override void setElements(XmlNode node)
        {
        }
    }

    //空的GameItem
    public class GameEmpty2 : GameItem
    {
        public GameEmpty2(GameObject gameObject) : base(gameObject)
        {
        }

        public override void setElements(XmlNode node)
        {
        }
    }

    //空的GameItem
    public class GameEmpty3 : GameItem
    {
        public GameEmpty3(GameObject gameObject) : base(gameObject)
        {
        }

        public override void setElements(XmlNode node)
        {
        }
    }

    //标签1，显示一行内容
    public class GameLabel1 : GameItem
    {
        public GameLabel1(GameObject gameObject) : base(gameObject)
        {
        }

        /// <summary>
        /// Each accessor calls Find and GetComponent again on every use, so a child renamed in the
        /// prefab fails only when that accessor is used.
        /// </summary>
        public Text label
        {
            get { return objTransform.Find("Label").GetComponent<Text>(); }
        }

        public Image image
        {
            get { return objTransform.Find("Image").GetComponent<Image>(); }
        }

        public Text titleLb
        {
            get { return objTransform.Find("TitleLb").GetComponent<Text>(); }
        }

        /// <summary>
        /// The label's text is the saved and loaded value for this item.
        /// </summary>
        public override string value
        {
            get { return label.text; }
            set { label.text = value; }
        }

        public override void setElements(XmlNode node)
        {
            label.text = node.Attributes["Label"].Value;

            // TitleLabel replaces the icon with a text title. Without it, SpriteName is required
            // and the icon loads from Pics/UIPics.
            if (node.Attributes["TitleLabel"] != null)
            {
                image.gameObject.SetActive(false);
                titleLb.gameObject.SetActive(true);
                titleLb.text = node.Attributes["TitleLabel"].Value;
            }
            else
            {
                image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            }
        }

        /// <summary>
        /// Only changes the title text; it is visible only if setElements activated it through
        /// TitleLabel.
        /// </summary>
        public override void setElementsWhenSpecial(string value)
        {
            titleLb.text = value;
        }
    }

    //输入1，显示一行输入
    public class GameInput1 : GameItem
    {
        public GameInput1(GameObject gameObject) : base(gameObject)
        {
        }

        public Text titleLb
        {
            get { return objTransform.Find("TitleLb").GetComponent<Text>(); }
        }

        public Text label1
        {
            get { return objTransform.Find("Label1").GetComponent<Text>(); }
        }

        public Text label2
        {
            get { return objTransform.Find("Label2").GetComponent<Text>(); }
        }

        public InputField input
        {
            get { return objTransform.Find("Input").GetComponent<InputField>(); } 
        }

        public Image image
        {
            get { return objTransform.Find("Image").GetComponent<Image>(); }
        }

        /// <summary>
        /// The input field's text is the saved and loaded value.
        /// </summary>
        public override string value
        {
            get { return input.text; }
            set {input.text = value; }
        }

        public override void setElements(XmlNode node)
        {
            label1.text = node.Attributes["Label1"].Value;
            // Label1 text longer than seven characters drops to size 50 in this single-row item;
            // GameInput2 uses 40.
            if (label1.text.Length > 7)
            {
                label1.fontSize = 50;
                label1.resizeTextMaxSize = 50;
            }
            if (node.Attributes["Label2"] != null)
            {
                label2.text = node.Attributes["Label2"].Value;
            }

            if (node.Attributes["TitleLabel"] != null)
            {
                image.gameObject.SetActive(false);
                titleLb.gameObject.SetActive(true);
                titleLb.text = node.Attributes["TitleLabel"].Value;
            }
            else
            {
                image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            }

            // InputType and Text are optional; Text only preloads the field with a starting value.
            if (node.Attributes["InputType"] != null)
            {
                StaticFunctions.setInputType(input, node.Attributes["InputType"].Value);
            }

            if (node.Attributes["Text"] != null)
            {
                input.text = node.Attributes["Text"].Value;
            }
            // The unit label (Label2) is hidden when units are turned off in settings;
            // setUnitLbActive can switch it later.
            if (!SettingParas.isShowUnit)
            {
                label2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shrinks the unit label to 35 for items that need a smaller size.
        /// </summary>
        public override void setElementSpecialSize()
        {
            label2.fontSize = 35;
            label2.resizeTextMaxSize = 35;
        }

        public override void setElementsWhenSpecial(string value)
        {
            titleLb.text = value;
        }

        public override void setUnitLbActive(bool isActive)
        {
            label2.gameObject.SetActive(isActive);
        }

        public override void setUnitLbContent(string value)
        {
            label2.text = value;
        }

        /// <summary>
        /// onEndEdit fires when editing finishes, not on each keystroke, so listeners see the final
        /// text.
        /// </summary>
        public override void addListiner(UnityEngine.Events.UnityAction<string> unityAction)
        {
            input.onEndEdit.AddListener(unityAction);
        }
    }

    //输入2，显示2行输入
    public class GameInput2 : GameItem
    {
        public GameInput2(GameObject gameObject) : base(gameObject)
        {
        }

        public Text titleLb
        {
            get { return objTransform.Find("TitleLb").GetComponent<Text>(); }
        }

        public Text label1
        {
            get { return objTransform.Find("Label1").GetComponent<Text>(); }
        }

        public Text label2
        {
            get { return objTransform.Find("Label2").GetComponent<Text>(); }
        }

        public InputField input
        {
            get { return objTransform.Find("Input").GetComponent<InputField>(); }
        }

        public Image image
        {
            get { return objTransform.Find("Image").GetComponent<Image>(); }
        }

        public override string value
        {
            get { return input.text; }
            set { input.text = value; }
        }

        /// <summary>
        /// Same steps as GameInput1, except that long labels and the special size use 40.
        /// </summary>
        public override void setElements(XmlNode node)
        {
            label1.text = node.Attributes["Label1"].Value;
            if (label1.text.Length > 7)
            {
                label1.fontSize = 40;
                label1.resizeTextMaxSize = 40;
            }
            if (node.Attributes["Label2"] != null)
            {
                label2.text = node.Attributes["Label2"].Value;
            }

            if (node.Attributes["TitleLabel"] != null)
            {
                image.gameObject.SetActive(false);
                titleLb.gameObject.SetActive(true);
                titleLb.text = node.Attributes["TitleLabel"].Value;
            }
            else
            {
                image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            }

            if (node.Attributes["InputType"] != null)
            {
                StaticFunctions.setInputType(input, node.Attributes["InputType"].Value);
            }

            if (node.Attributes["Text"] != null)
            {
                input.text = node.Attributes["Text"].Value;
            }
            if (!SettingParas.isShowUnit)
            {
                label2.gameObject.SetActive(false);
            }
        }

        public override void setElementSpecialSize()
        {
            label2.fontSize = 40;
            label2.resizeTextMaxSize = 40;
        }

        public override void setElementsWhenSpecial(string value)
        {
            titleLb.text = value;
        }

        public override void setUnitLbActive(bool isActive)
        {
            label2.gameObject.SetActive(isActive);
        }

        public override void setUnitLbContent(string value)
        {
            label2.text = value;
        }

        public override void addListiner(UnityEngine.Events.UnityAction<string> unityAction)
        {
            input.onEndEdit.AddListener(unityAction);
        }
    }

    //60进制输入1，显示一行输入
    public class GameInputs1 : GameItem
    {
        public GameInputs1(GameObject gameObject) : base(gameObject)
        {
        }

        public Text label1
        {
            get { return objTransform.Find("Label").GetComponent<Text>(); }
        }

        public InputField input1
        {
            get { return objTransform.Find("Input1").GetComponent<InputField>(); }
        }

        public InputField input2
        {
            get { return objTransform.Find("Input2").GetComponent<InputField>(); }
        }

        public InputField input3
        {
            get { return objTransform.Find("Input3").GetComponent<InputField>(); }
        }

        public Image image
        {
            get { return objTransform.Find("Image").GetComponent<Image>(); }
        }

        /// <summary>
        /// The three fields are joined with '-', so "12", "30", "5" read as "12-30-5". The setter
        /// splits on '-' and needs at least three parts; getSexagesimalValues reads the same
        /// format.
        /// </summary>
        public override string value
        {
            get { return input1.text + "-" + input2.text + "-" + input3.text; }
            set
            {
                string[] valueStr = value.Split('-');
                input1.text = valueStr[0];
                input2.text = valueStr[1];
                input3.text = valueStr[2];
            }
        }

        /// <summary>
        /// Unlike the single-input items, SpriteName is always required here. InputType applies to
        /// all three fields, while Text1 to Text3 preset each field separately.
        /// </summary>
        public override void setElements(XmlNode node)
        {
            label1.text = node.Attributes["Label1"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            if (node.Attributes["InputType"] != null)
            {
                string inputType = node.Attributes["InputType"].Value;
                StaticFunctions.setInputType(input1, inputType);
                StaticFunctions.setInputType(input2, inputType);
                StaticFunctions.setInputType(input3, inputType);
            }

            if (node.Attributes["Text1"] != null)
            {
                input1.text = node.Attributes["Text1"].Value;
            }

            if (node.Attributes["Text2"] != null)
            {
                input2.text = node.Attributes["Text2"].Value;
            }

            if (node.Attributes["Text3"] != null)
            {
                input3.text = node.Attributes["Text3"].Value;
            }
        }
    }

    //60进制输入2，显示2行输入
    public class GameInputs2 : GameItem
    {
        public GameInputs2(GameObject gameObject) : base(gameObject)
        {
        }

        public Text label1
        {
            get { return objTransform.Find("Label").GetComponent<Text>(); }
        }

        public InputField input1
        {
            get { return objTransform.Find("Input1").GetComponent<InputField>(); }
        }

        public InputField input2
        {
            get { return objTransform.Find("Input2").GetComponent<InputField>(); }
        }

        public InputField input3
        {
            get { return objTransform.Find("Input3").GetComponent<InputField>(); }
        }

        public Image image
        {
            get { return objTransform.Find("Image").GetComponent<Image>(); }
        }

        /// <summary>
        /// Uses the same '-'-joined three-part format as GameInputs1.
        /// </summary>
        public override string value
        {
            get { return input1.text + "-" + input2.text + "-" + input3.text; }
            set
            {
                string[] valueStr = value.Split('-');
                input1.text = valueStr[0];
                input2.text = valueStr[1];
                input3.text = valueStr[2];
            }
        }

        /// <summary>
        /// Reads the same attributes as GameInputs1; only the prefab layout differs.
        /// </summary>
        public override void setElements(XmlNode node)
        {
            label1.text = node.Attributes["Label1"].Value;
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["SpriteName"].Value);
            if (node.Attributes["InputType"] != null)
            {
                string inputType = node.Attributes["InputType"].Value;
                StaticFunctions.setInputType(input1, inputType);
                StaticFunctions.setInputType(input2, inputType);
                StaticFunctions.setInputType(input3, inputType);
            }

            if (node.Attributes["Text1"] != null)
            {
                input1.text = node.Attributes["Text1"].Value;
            }

            if (node.Attributes["Text2"] != null)
            {
                input2.text = node.Attributes["Text2"].Value;
            }

            if (node.Attributes["Text3"] != null)
            {
                input3.text = node.Attributes["Text3"].Value;
            }
        }
    }
}
