/*
 * Runs the circular-section calculator screen. Start builds the input items and settings popups
 * from the XML config named by currentName, fills the inputs from a pending save file, and then
 * wires the popups to the settings handlers. Calculate parses the diameter, passes it to
 * SectionCalculation and types the formatted result into resultLb. Settings are written into the
 * static SettingParas, and saveFile and loadFile round-trip the item values through an XML file
 * under persistentDataPath.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InterfaceClass;
using System.Xml;
using DG.Tweening;
using Algorithm;

public class GameManager82 : MonoBehaviour ,IReturnCtrl,IHelpCtrl,ISetCtrl,IClearCtrl,ISaveCtrl,ICalculateCtrl {

    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Holds the unit the current input values are expressed in. It starts from the global setting
    /// and is advanced only after a unit change has been applied, so the dropdown handler always
    /// has the previous unit.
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
        // This id selects the config ("Xmls/82"), names save files, fills the Type attribute and
        // is handed to MainManager on return.
        currentName = "82";
        //友盟统计
        Umeng.Analytics.Event("圆形截面计算");

        Transform tf= GameObject.Find("Canvas/MainContainer").transform;

        resultLb = tf.Find("BottomContainer/Label1").GetComponent<Text>();//结果显示
        // Items must exist before loadFile below, which writes saved values into them by index. In
        // this screen only items[1] is read as an input.
        items = GameSceneFactory.createGameScene("Xmls/"+currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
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
        // A failed parse, such as an empty field or "abc", falls back to D = 0. The calculation
        // still runs after the alert.
        if (!double.TryParse(items[1].value, out D))
        {
            D = 0;
            isOK = false;
        }
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }

        string outputStr=SectionCalculation.outputPropertyResults(SectionCalculation.circlePropertyCalculate(D), SettingParas.isShowUnit);

        // Clearing first makes the one-second DOText tween type the new result from an empty
        // label.
        resultLb.text = string.Empty;
        resultLb.DOText(outputStr,1);
    }

    public void clearBtnClicked()
    {
        // This method only triggers label animations. It does not change items[i].value itself.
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
        new AlertContainer("参数设置成功", false);
    }
    void settingsInputEnded(string valueStr)//小数位数
    {
        int decimalCount = 0;
        // Non-numeric input is ignored, with no alert and no reset. A number outside 0..10, such
        // as 12, is rejected and the field is rewritten with the current SettingParas.Decimal.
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
        // The new unit is stored before the conversion call, and orgSizeUnit is updated only after
        // it. This keeps both the old and the new unit available while the item is rewritten.
        SettingParas.sizeUnit = (LengthUnit)value;
        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        orgSizeUnit = SettingParas.sizeUnit;
    }

    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        string timeStr = System.DateTime.Now.ToFileTime().ToString();

        string path = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "圆形截面D" + items[1].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", timeStr);
        xmlDoc.AppendChild(root);
        // Writes one Item element per entry in items, in array order. loadFile depends on that
        // order.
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
        xmlDoc.XmlResolver = null;
        // The name is appended with no separator, so it must already begin with one. saveFile, by
        // contrast, inserts "//" itself.
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);

        XmlNodeList nodeLst = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int count = nodeLst.Count;

        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLst[i].Attributes["Value"].Value;
        }

        new AlertContainer("文件已加载成功", false);
        // Resetting the shared name keeps the next Start of these screens from loading the same
        // file again.
        SettingParas.fileName = string.Empty;
    }

}
