/*
 * Runs the unsymmetric I-section calculator. Six typed dimensions are parsed, and any that fails
 * becomes 0 with a single alert. SectionCalculation.iSpecialSizePropertyCalculate turns them into
 * section properties, which are typed into the bottom label. A size-unit change converts all six
 * inputs in place from orgSizeUnit and then advances it. saveFile writes each item's state to an
 * XML file and loadFile copies those values back by position, so Start creates and labels the
 * items before calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Algorithm;
using DG.Tweening;

/// <summary>
/// Unsymmetric I-section calculator. Items 1 to 6 hold B1, B2, H, b, t1 and t2, in that order, as
/// passed to iSpecialSizePropertyCalculate.
/// </summary>
public class GameManager810 : MonoBehaviour,
    IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    GameItem[] items;
    PopContainerItem[] popItems;
    Text resultLb;
    string currentName;

    string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }
    string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    /// <summary>
    /// Unit the six inputs are currently in; captured from SettingParas when the component is
    /// constructed and advanced only after a conversion.
    /// </summary>
    LengthUnit orgSizeUnit = SettingParas.sizeUnit;

    /// <summary>
    /// Titles of items 1, 2, 5 and 6 use rich-text size tags so the trailing digit renders smaller,
    /// giving the B1, B2, t1 and t2 labels.
    /// </summary>
    void Start()
    {
        currentName = "810";
        Umeng.Analytics.Event("工形不对称截面计算");
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[5].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[6].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[1].setElementsWhenSpecial("B<size=60>1</size>");
        items[2].setElementsWhenSpecial("B<size=60>2</size>");
        items[5].setElementsWhenSpecial("t<size=60>1</size>");
        items[6].setElementsWhenSpecial("t<size=60>2</size>");
        loadFile(SettingParas.fileName);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);

        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner(settingsInputEnded);

        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);
    }

    #region 导航栏方法
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    public void setInstructElements() { }
    #endregion
    #region 计算方法
    public void calculateBtnClicked()
    {
        bool isOK = true;
        double B1;
        // Each dimension that fails to parse becomes 0 and clears isOK, but parsing continues; for
        // B1 = "" and the rest valid, only B1 is 0 and one alert follows.
        if (!double.TryParse(items[1].value, out B1))
        {
            B1 = 0;
            isOK = false;
        }
        double B2;
        if (!double.TryParse(items[2].value, out B2))
        {
            B2 = 0;
            isOK = false;
        }
        double H;
        if (!double.TryParse(items[3].value, out H))
        {
            H = 0;
            isOK = false;
        }
        double b;
        if (!double.TryParse(items[4].value, out b))
        {
            b = 0;
            isOK = false;
        }
        double T1;
        if (!double.TryParse(items[5].value, out T1))
        {
            T1 = 0;
            isOK = false;
        }
        double T2;
        if (!double.TryParse(items[6].value, out T2))
        {
            T2 = 0;
            isOK = false;
        }
        // One alert covers every failed field, and the calculation still runs with the zeros.
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        string str = SectionCalculation.outputPropertyResults(
SectionCalculation.iSpecialSizePropertyCalculate(B1, B2, H, b, T1, T2), SettingParas.isShowUnit);
        resultLb.text = "";
        // Clearing first makes the one-second tween type from empty, with rich text off.
        resultLb.DOText(str, 1, false);
    }
    /// <summary>
    /// Fades the labels of every item, then the result label.
    /// </summary>
    public void clearBtnClicked()
    {
        foreach (var item in items)
        {
            LabelCtrl[] labels = item.objTransform.GetComponentsInChildren<LabelCtrl>();
            foreach (var label in labels)
                label.playFadeAnimation();
        }
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    /// <summary>
    /// Only the six dimension inputs get their unit label toggled; item 0 is left as is.
    /// </summary>
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        items[3].setUnitLbActive(value);
        items[4].setUnitLbActive(value);
        items[5].setUnitLbActive(value);
        items[6].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Non-integer text is ignored silently, and a value outside 0–10 resets the popup to the
    /// stored count.
    /// </summary>
    void settingsInputEnded(string valueStr)
    {
        int valueInt = 0;
        if (int.TryParse(valueStr, out valueInt))
        {
            if (valueInt >= 0 && valueInt <= 10)
            {
                SettingParas.Decimal = valueInt;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement("" + SettingParas.Decimal);
            }
        }
    }
    /// <summary>
    /// Order matters: the new unit is stored, all six values are converted from orgSizeUnit, labels
    /// are renamed, and only then is orgSizeUnit advanced so the next change converts from the
    /// right unit.
    /// </summary>
    void settingsDropdowns1Changed(int value)
    {
        SettingParas.sizeUnit = (LengthUnit)value;
        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);

        StaticFunctions2.setItemsValueWithUnit(items[3], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[4], orgSizeUnit);

        StaticFunctions2.setItemsValueWithUnit(items[5], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[6], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        items[5].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[6].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        orgSizeUnit = SettingParas.sizeUnit;
    }
    #endregion
    #region 文件方法
    /// <summary>
    /// The stored FileName is the same text on every save; distinct files come only from the
    /// filetime in the path. Items are written in item order for loadFile to read back.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string nowDate = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + nowDate + ".xml";
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "工形不对称截面");
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", nowDate);
        doc.AppendChild(root);
        foreach (var item in items)
        {
            XmlElement element = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(element));
        }
        doc.Save(filePath);
    }

    /// <summary>
    /// fileName is appended to persistentDataPath with no separator, so it must carry its own
    /// leading one; child node i fills items[i], so the file must keep the saved item order.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty) return;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        string filePath = Application.persistentDataPath + fileName;
        doc.Load(filePath);
        XmlNode root = doc.SelectSingleNode("SaveFile");
        XmlNodeList nodes = root.ChildNodes;
        int Count = nodes.Count;
        for (int i = 0; i < Count; i++)
        {
            items[i].value = nodes[i].Attributes["Value"].Value;
        }
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }
    #endregion
}
