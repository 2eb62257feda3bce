/*
 * Runs one section-property calculator scene for a hollow rectangular tube. Start builds the input
 * items and the settings pop-ups from the layout XML for node "86", fills in values from a pending
 * save file, and wires the three settings controls to their handlers. The calculate handler reads
 * items 1 to 4 as outer width, outer height, inner width and inner height, checks them, and
 * animates the formatted result into the bottom label. The settings handlers write shared
 * SettingParas values that later calculations and unit labels read. saveFile and loadFile copy the
 * item values to and from XML files under Application.persistentDataPath.
 */
using Algorithm;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GameManager86 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;
    private string m_typeStr;
    public string typeStr {
        get
        {
            return m_typeStr;
        }
        set
        {
            m_typeStr = value;
        }
    }
    private string m_spriteStr;
    public string spriteStr {
        get
        {
            return m_spriteStr;
        }
        set
        {
            m_spriteStr = value;
        }
    }
    /// <summary>
    /// Holds the unit the item values are currently expressed in. It is read from SettingParas when
    /// the component is created, and it must be refreshed after each conversion so the next
    /// dropdown change converts from the right unit.
    /// </summary>
    LengthUnit orgSizeUnit = SettingParas.sizeUnit;
    // Use this for initialization
    void Start()
    {
        //MAU添加 统计矩形管截面计算
        currentName = "86";
        Umeng.Analytics.Event("矩形管截面计算");
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;

        //获取显示的结果
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //创建item
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // Runs after the items exist and before the pop-ups are built. An empty
        // SettingParas.fileName skips loading.
        loadFile(SettingParas.fileName);

        //创建popItem
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each pop-up is set to the current global value before its listener is attached.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement("" + SettingParas.Decimal);
        popItems[1].addListiner(settingsInputEnded);
        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);
    }

    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements() { }

    public void calculateBtnClicked()
    {
        bool isOK = true;
        double B;
        // An unparseable field becomes 0 and clears isOK, so the calculation always has four
        // numbers to work with.
        if (!double.TryParse(items[1].value, out B))
        {
            B = 0;
            isOK = false;
        }
        double H;
        if (!double.TryParse(items[2].value, out H))
        {
            H = 0;
            isOK = false;
        }
        double b;
        if (!double.TryParse(items[3].value, out b))
        {
            b = 0;
            isOK = false;
        }
        double h;
        if (!double.TryParse(items[4].value, out h))
        {
            h = 0;
            isOK = false;
        }
        // At most one alert appears, checked in this order, so a format error can be hidden. For
        // example, outer width "abc" becomes 0, and any inner width of 0 or more then shows the
        // width alert instead. No alert stops the calculation below.
        if (b >= B)
        {
            new AlertContainer("数据有误\n内宽应小于外宽", true);
        }
        else if (h >= H)
        {
            new AlertContainer("数据有误\n内高应小于外高", true);
        }
        else if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        string result = SectionCalculation.outputPropertyResults(SectionCalculation.rectanglarTubePropertyCalculate(B, H, b, h),SettingParas.isShowUnit);
        // Emptying the label first lets DOText type the result from nothing over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1f, false);
    }
    public void clearBtnClicked()
    {
        foreach (GameItem item in items)
        {
            // GetComponentsInChildren returns the item's own object and its active descendants, so
            // every active label of every item, items[0] included, gets the fade.
            LabelCtrl[] labels = item.objTransform.GetComponentsInChildren<LabelCtrl>();
            foreach (LabelCtrl label in labels)
            {
                label.playFadeAnimation();
            }
        }
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }


    private void settingsToggles1Changed(bool value)
    {
        // The same global flag is passed to outputPropertyResults on the next calculation. Only
        // items 1 to 4 carry unit labels.
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        items[3].setUnitLbActive(value);
        items[4].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is ignored without an alert. An integer outside 0 to 10, such as 12,
        // shows an alert and writes the stored decimal count back into the field.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }
    private void settingsDropdowns1Changed(int value)
    {
        // Order matters here. The new unit is stored first, each item is converted using
        // orgSizeUnit as the previous unit, the labels take the new unit string, and only then is
        // orgSizeUnit advanced.
        SettingParas.sizeUnit = (LengthUnit)value;

        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[3], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[4], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        orgSizeUnit = SettingParas.sizeUnit;
    }

    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        // ToFileTime gives a tick count, so the file is named "86.<ticks>.xml" and the same tick
        // string is stored as Date.
        string fileDate = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + fileDate + ".xml";

        //根据字符串规则保存文件名
        XmlElement root = doc.CreateElement("SaveFile");
        // The display name uses only outer width and height. For example, 100 and 50 give
        // "矩形管截面100×50".
        root.SetAttribute("FileName", "矩形管截面" + items[1].value + "×" + items[2].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", fileDate);
        doc.AppendChild(root);
        // One Item element is written per GameItem, in array order. loadFile relies on that order.
        foreach (GameItem item in items)
        {
            XmlElement node = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(node));
        }
        doc.Save(filePath);
    }
    public void loadFile(string fileName)
    {
        // fileName is appended directly to persistentDataPath, so it must carry its own leading
        // separator.
        if (fileName == string.Empty) return;
        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the parser from fetching external resources referenced by the
        // file.
        doc.XmlResolver = null;
        string filePath = Application.persistentDataPath + fileName;
        doc.Load(filePath);
        XmlNode root = doc.SelectSingleNode("SaveFile");
        XmlNodeList nodeLists = root.ChildNodes;
        int count = nodeLists.Count;
        // Child node i goes into items[i], so the file must not hold more Item nodes than the
        // scene has items, and each node needs a Value attribute.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLists[i].Attributes["Value"].Value;
        }
        new AlertContainer("文件已加载成功", false);
        // Clearing the pending name means the file is loaded only once.
        SettingParas.fileName = string.Empty;
    }
}
