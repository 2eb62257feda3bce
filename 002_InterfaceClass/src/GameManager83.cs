/*
 * Follows the same flow as the circular screen, but with two length inputs, so each per-item step
 * is repeated for both indexes: unit labels, the show-unit toggle and unit conversion. Start must
 * create items before loadFile fills them, and the popups are wired last. Calculation passes both
 * parsed values to trianglePropertyCalculate and tweens the formatted text into the result label.
 * Save and load keep the item values in an XML file whose Item children follow the order of items.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InterfaceClass;
using System.Xml;
using DG.Tweening;
using Algorithm;

/// <summary>
/// Screen controller for the isosceles triangle section: reads b from items[1] and h from items[2].
/// </summary>
public class GameManager83 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl {

    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Records the unit the inputs were last converted to. The dropdown handler reads it as the
    /// source unit and then advances it.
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
        // Used for the config path "Xmls/83", the save file name, the Type attribute and
        // MainManager.nodeID.
        currentName = "83";
        //友盟统计
        Umeng.Analytics.Event("等腰三角形截面计算");

        Transform tf= GameObject.Find("Canvas/MainContainer").transform;

        resultLb = tf.Find("BottomContainer/Label1").GetComponent<Text>();//结果显示
        items = GameSceneFactory.createGameScene("Xmls/"+currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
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
        // nodeID is static, so the value survives LoadScene and is available once the main scene
        // starts.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements()
    {
        
    }

    public void calculateBtnClicked()
    {
        bool isOK = true;
        double b=0;
        double h = 0;
        // Each failed parse sets its value to 0 and clears isOK, so one alert covers both fields.
        if (!double.TryParse(items[1].value, out b))
        {
            b = 0;
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out h))
        {
            h = 0;
            isOK = false;
        }
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }

        // With b = "abc" and h = "30", the call receives (0, 30) after the alert. The calculation
        // is never skipped.
        string result = SectionCalculation.outputPropertyResults(SectionCalculation.trianglePropertyCalculate(b, h), SettingParas.isShowUnit);

        // Emptying the label first lets DOText type the new result in over one second from blank.
        resultLb.text = string.Empty;
        resultLb.DOText(result,1);
    }

    public void clearBtnClicked()
    {
        // Only the LabelCtrl animations under each item and the result label are started here. No
        // item value is assigned in this method.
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
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    void settingsInputEnded(string valueStr)//小数位数
    {
        int decimalCount = 0;
        // Text that is not an integer is silently ignored. Integers outside 0..10, such as -1,
        // raise the range alert and the field is reset to the stored SettingParas.Decimal.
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
        // The unit is stored first, both items are converted from the same previous unit, and
        // orgSizeUnit is updated only after both conversions.
        SettingParas.sizeUnit = (LengthUnit)value;
        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        orgSizeUnit = SettingParas.sizeUnit;
    }

    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // ToFileTime returns a count of 100-nanosecond ticks. A tick value of 5, for example,
        // gives the path persistentDataPath//83.5.xml.
        string timeStr = System.DateTime.Now.ToFileTime().ToString();

        string path = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        // The display name joins the raw input texts. For example, b "20" and h "30" give the
        // prefix followed by 20×30.
        root.SetAttribute("FileName", "等腰三角形截面" + items[1].value + "×" + items[2].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", timeStr);
        xmlDoc.AppendChild(root);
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
        // Clearing the resolver stops Load from fetching external DTDs or entities referenced by
        // the file.
        xmlDoc.XmlResolver = null;
        // No separator is added here, so fileName must start with one. saveFile, in contrast,
        // builds its own "//".
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);

        XmlNodeList nodeLst = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeLst.Count;

        // Child nodes map to items by position, and each one needs a Value attribute. This relies
        // on the order written by saveFile.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLst[i].Attributes["Value"].Value;
        }

        new AlertContainer("文件已加载成功", false);
        // Clearing the shared name means a later Start with no new selection leaves the items as
        // created.
        SettingParas.fileName = string.Empty;
    }

}
