/*
 * Runs the circular-tube calculator screen. Start builds items and settings popups from the
 * "Xmls/85" config, subscripts the inner-diameter label, and loads any pending save before wiring
 * the handlers. Calculate parses both diameters, defaulting to 0, and checks that the inner one is
 * smaller than the outer before any format alert. It always runs circularTubePropertyCalculate and
 * tweens the formatted text into the result label. Settings changes go to the static SettingParas,
 * and saveFile and loadFile keep item values in XML in item order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InterfaceClass;
using System.Xml;
using DG.Tweening;
using Algorithm;

/// <summary>
/// Screen controller for the circular tube section: outer diameter D from items[1] and inner
/// diameter d1 from items[2].
/// </summary>
public class GameManager85 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl {

    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Stores the unit the two diameters are currently in. The dropdown handler converts from it
    /// and then moves it to the new unit.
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
        // Feeds the config path, save file name, Type attribute and MainManager.nodeID.
        currentName = "85";
        //友盟统计
        Umeng.Analytics.Event("圆管截面计算");

        Transform tf= GameObject.Find("Canvas/MainContainer").transform;

        resultLb = tf.Find("BottomContainer/Label1").GetComponent<Text>();//结果显示
        items = GameSceneFactory.createGameScene("Xmls/"+currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // The rich-text size tag renders the 1 at size 60, so the label reads as d with a small 1
        // beside it.
        items[2].setElementsWhenSpecial("d<size=60>1</size>");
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
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements()
    {
        
    }

    public void calculateBtnClicked()
    {
        bool isOK = true;
        double D = 0;
        double d1 = 0;
        if (!double.TryParse(items[1].value, out D))
        {
            D = 0;
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out d1))
        {
            d1 = 0;
            isOK = false;
        }
        // The diameter check uses the values after the fallback to 0. D = 50 with d1 = 60 raises
        // the diameter alert. If both fields fail to parse, 0 >= 0 is true, so the diameter alert
        // is shown instead of the format alert.
        if (d1 >= D)
        {
            new AlertContainer("数据有误\n内径应小于外径", true);
        }
        else if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }

        // The calculation runs even after either alert, using the parsed or zeroed values.
        string result=SectionCalculation.outputPropertyResults(SectionCalculation.circularTubePropertyCalculate(D, d1), SettingParas.isShowUnit);

        // The label is emptied before DOText types the result in over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(result,1);
    }

    public void clearBtnClicked()
    {
        // Plays the fade on each LabelCtrl under every item, plus the result label's own
        // animation. No value is assigned here.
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
        // Text that is not an integer is ignored with no feedback. Integers outside 0..10 raise
        // the range alert, and the field is reset to SettingParas.Decimal.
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
        // The new unit is set first, and both diameters are converted from the same orgSizeUnit.
        // orgSizeUnit is updated only afterwards.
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

        // ToFileTime's tick count forms the unique part of the name. A value of 9 would give
        // persistentDataPath//85.9.xml.
        string timeStr = System.DateTime.Now.ToFileTime().ToString();

        string path = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        // Only the outer diameter goes into the display name. For example, "60" gives the prefix
        // followed by Φ60.
        root.SetAttribute("FileName", "圆管截面计算Φ" + items[1].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", timeStr);
        xmlDoc.AppendChild(root);
        // Writes Item elements in items order so loadFile can restore them by index.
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
        // Without a resolver, Load does not fetch external DTDs or entities referenced by the
        // file.
        xmlDoc.XmlResolver = null;
        // There is no separator between the two parts, so fileName must supply its own leading
        // one.
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);

        XmlNodeList nodeLst = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeLst.Count;

        // Values are matched to items purely by child position, and each child needs a Value
        // attribute.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLst[i].Attributes["Value"].Value;
        }

        new AlertContainer("文件已加载成功", false);
        // Clearing the shared name prevents the same file from being loaded again on the next
        // Start.
        SettingParas.fileName = string.Empty;
    }

}
