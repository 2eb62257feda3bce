/*
 * Runs the isosceles-trapezoid calculator screen, with three length inputs in items[1] to
 * items[3]: two widths and a height. Start builds items and popups from the "Xmls/84" config,
 * gives the two width inputs subscripted labels, and loads a pending save before wiring the
 * settings handlers. Calculate parses all three values, falling back to 0, and hands them to
 * trapezoidPropertyCalculate. The settings handlers write into the static SettingParas, and the
 * unit handler converts every input from the previous unit. saveFile and loadFile exchange item
 * values with an XML file in item order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InterfaceClass;
using System.Xml;
using DG.Tweening;
using Algorithm;

public class GameManager84 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl {

    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Stores the unit the inputs are currently in. settingsDropdowns1Changed reads it as the
    /// source for conversion and then moves it to the new unit.
    /// </summary>
    private LengthUnit orgSizeUnit = SettingParas.sizeUnit;

    public string typeStr
    {
        get
        {
            return m_typeStr;
        }

        set
        {
            m_typeStr = value;
        }
    }

    public string spriteStr
    {
        get
        {
            return m_spriteStr;
        }

        set
        {
            m_spriteStr = value;
        }
    }

    void Start()
    {
        // This id drives the config path, the save file name and Type attribute, and
        // MainManager.nodeID on return.
        currentName = "84";
        //友盟统计
        Umeng.Analytics.Event("等腰梯形截面计算");

        Transform tf= GameObject.Find("Canvas/MainContainer").transform;

        resultLb = tf.Find("BottomContainer/Label1").GetComponent<Text>();//结果显示
        items = GameSceneFactory.createGameScene("Xmls/"+currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // Unity's rich-text size tag draws the digit at size 60, so the two width labels read as b
        // with a distinct 1 and 2. Setting the labels before loadFile does not interfere, because
        // loadFile only assigns values.
        items[1].setElementsWhenSpecial("b<size=60>1</size>");
        items[2].setElementsWhenSpecial("b<size=60>2</size>");
        loadFile(SettingParas.fileName);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //设置默认参数
        popItems[0].setElement(SettingParas.isShowUnit);//是否显示单位
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");//小数位数
        popItems[1].addListiner(settingsInputEnded);
        popItems[2].setElement((int)SettingParas.sizeUnit);//长度单位
        popItems[2].addListiner(settingsDropdowns1Changed);

    }

    public void returnBtnClicked()
    {
        // A static field keeps its value across LoadScene, so MainScene can read this id after the
        // switch.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements()
    {
        
    }

    public void calculateBtnClicked()
    {
        bool isOK = true;
        double b1 = 0;
        double b2 = 0;
        double h = 0;
        // All three parses run before the single alert. For example, b1 = "10", b2 = "" and h =
        // "5" reach the calculation as (10, 0, 5).
        if (!double.TryParse(items[1].value, out b1))
        {
            b1 = 0;
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out b2))
        {
            b2 = 0;
            isOK = false;
        }
        if (!double.TryParse(items[3].value, out h))
        {
            h = 0;
            isOK = false;
        }
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }

        string result = SectionCalculation.outputPropertyResults(SectionCalculation.trapezoidPropertyCalculate(b1,b2, h), SettingParas.isShowUnit);

        // The label is emptied so the one-second DOText tween builds the result up from nothing.
        resultLb.text = string.Empty;
        resultLb.DOText(result,1);
    }

    public void clearBtnClicked()
    {
        // Fires the fade on every LabelCtrl under each item and a separate animation on the result
        // label. Values are not assigned here.
        foreach (var item in items)
        {
            LabelCtrl[] labels=item.objTransform.GetComponentsInChildren<LabelCtrl>();
            foreach (var label in labels)
            {
                label.playFadeAnimation();
            }
        }

        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    void settingsToggles1Changed(bool value)//是否显示单位
    {
        SettingParas.isShowUnit = value;
        // Only the three inputs get their unit labels toggled. items[0] is left alone, as it is in
        // Start.
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        items[3].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    void settingsInputEnded(string valueStr)//小数位数
    {
        int decimalCount = 0;
        // Non-integer text is dropped silently. An integer outside 0..10, such as 11, triggers the
        // range alert and restores the field from SettingParas.Decimal.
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
    void settingsDropdowns1Changed(int value)//长度单位
    {
        // The new unit is set first, and each of the three items is converted from the same
        // orgSizeUnit. orgSizeUnit is updated only after all three, so none is converted twice.
        SettingParas.sizeUnit = (LengthUnit)value;
        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[3], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        orgSizeUnit = SettingParas.sizeUnit;
    }

    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // ToFileTime's tick count makes the name unique per save time. A value of 7, for example,
        // would give persistentDataPath//84.7.xml.
        string timeStr = System.DateTime.Now.ToFileTime().ToString();

        string path = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        // Unlike the other shapes, this name is fixed text and includes no dimensions.
        root.SetAttribute("FileName", "等腰梯形截面");
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", timeStr);
        xmlDoc.AppendChild(root);
        // One Item per entry of items, in array order, which loadFile uses to restore values by
        // index.
        foreach (var item in items)
        {
            XmlElement element = xmlDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(element));
        }

        xmlDoc.Save(path);
    }

    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, Load does not fetch external DTDs or entities named in the file.
        xmlDoc.XmlResolver = null;
        // Joined without a separator, so fileName must begin with one.
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);

        XmlNodeList nodeLst = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeLst.Count;

        // The nth child node is written to items[n]. Each child must have a Value attribute.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLst[i].Attributes["Value"].Value;
        }

        new AlertContainer("文件已加载成功", false);
        // Clears the pending name so the file is not loaded again on the next Start.
        SettingParas.fileName = string.Empty;
    }

}
