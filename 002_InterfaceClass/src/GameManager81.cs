/*
 * Runs the rectangle section calculator. The user types width b and height h into items 1 and 2.
 * The calculate button passes them to SectionCalculation.rectanglePropertyCalculate and animates
 * the formatted result into the bottom label. Changing the size unit converts the typed values in
 * place, with orgSizeUnit tracking the unit they are currently in. saveFile writes every item's
 * state to an XML file, and loadFile restores those values by position, so Start calls loadFile
 * only after the items exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using InterfaceClass;
using Algorithm;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameManager81 : MonoBehaviour,
    IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    /// <summary>
    /// Items 1 and 2 are the b and h inputs read by calculateBtnClicked.
    /// </summary>
    GameItem[] items;
    PopContainerItem[] popItems;
    Text resultLb;
    string currentName;

    string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set{ m_typeStr = value;}
    }
    string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }
    /// <summary>
    /// Unit the typed values are currently in; captured from SettingParas when the component is
    /// constructed and advanced after each conversion.
    /// </summary>
    LengthUnit orgSizeUnit = SettingParas.sizeUnit;

    void Start()
    {
        currentName = "81";
        Umeng.Analytics.Event("矩形截面计算");
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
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
        double b;
        // A field that fails to parse counts as 0 and the calculation still runs; for b = "abc"
        // and h = "20" it uses b = 0 and h = 20 and shows one alert.
        if (!double.TryParse(items[1].value, out b))
        {
            b = 0;
            isOK = false;
        }
        double h;
        if (!double.TryParse(items[2].value, out h))
        {
            h = 0;
            isOK = false;
        }
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        string str = SectionCalculation.outputPropertyResults(
SectionCalculation.rectanglePropertyCalculate(b, h), SettingParas.isShowUnit);
        resultLb.text = "";
        // false turns off rich text, and clearing the label first makes the one-second tween start
        // from empty.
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
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Only stores the count and does not reformat a result already shown.
    /// </summary>
    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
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
                popItems[1].setElement("" + SettingParas.Decimal);
            }
        }
    }
    /// <summary>
    /// Order matters: the new unit is stored first, values are converted from orgSizeUnit, and only
    /// then is orgSizeUnit advanced; advancing it earlier would convert from the new unit to
    /// itself.
    /// </summary>
    void settingsDropdowns1Changed(int value)
    {
        SettingParas.sizeUnit = (LengthUnit)value;
        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        orgSizeUnit = SettingParas.sizeUnit;
    }
    #endregion
    #region 文件方法
    /// <summary>
    /// Each item writes itself into its own Item element in item order, which is the order loadFile
    /// reads back.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string nowDate = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//"+currentName + "." + nowDate + ".xml";
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName","矩形截面"+items[1].value+"×"+items[2].value);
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
    /// leading one; child node i fills items[i], so the file must list items in saved order.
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
