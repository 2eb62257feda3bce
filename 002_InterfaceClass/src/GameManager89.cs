/*
 * Runs the section-property calculator scene for an I-shaped section, described by four dimensions
 * B, H, b and t held in items 1 to 4. Start builds the items and settings pop-ups from the layout
 * XML for node "89", sets unit labels, and applies a pending save file. The calculate handler
 * parses the four values, warns if any failed, and animates the formatted result into the bottom
 * label. The settings handlers update the shared SettingParas show-unit flag, decimal count and
 * size unit. saveFile and loadFile round-trip item values through XML in
 * Application.persistentDataPath.
 */
using Algorithm;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GameManager89 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;
    private string m_typeStr;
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
    private string m_spriteStr;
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
    /// <summary>
    /// Holds the unit the current item values use. It is initialised from SettingParas at creation
    /// and advanced after each conversion, so consecutive dropdown changes convert correctly.
    /// </summary>
    LengthUnit orgSizeUnit = SettingParas.sizeUnit;
    // Use this for initialization
    void Start()
    {
        //MAU添加 统计工形截面计算
        currentName = "89";
        Umeng.Analytics.Event("工形截面计算");
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;

        //获取显示的结果
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //创建item
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // Must come after the items are created. An empty pending file name makes it a no-op.
        loadFile(SettingParas.fileName);

        //创建popItem
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each pop-up shows the current global value before its change listener is attached.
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
        // Any field that fails to parse becomes 0 and clears isOK, so the calculation always runs.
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
        double t;
        if (!double.TryParse(items[4].value, out t))
        {
            t = 0;
            isOK = false;
        }
        // Only format problems are reported. The four values are not compared with each other
        // before calculating.
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        string result = SectionCalculation.outputPropertyResults(SectionCalculation.iSizePropertyCalculate(B, H, b, t),SettingParas.isShowUnit);
        resultLb.text = string.Empty;
        // The emptied label is filled by DOText over one second.
        resultLb.DOText(result, 1f, false);
    }
    public void clearBtnClicked()
    {
        foreach (GameItem item in items)
        {
            // Gathers LabelCtrl on each item's object and its active descendants, so every active
            // label of every item fades.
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
        // The same global flag controls unit text in the next computed result. Items 1 to 4 have
        // their unit labels shown or hidden.
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        items[3].setUnitLbActive(value);
        items[4].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    private void settingsInputEnded(string valueStr)
    {
        int value = 0;
        // Non-integer text is ignored without feedback. An integer out of the 0 to 10 range shows
        // an alert and puts the stored count back into the field.
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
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
        // The new unit is stored before conversion, and orgSizeUnit is updated only after all four
        // items are converted and relabelled.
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
        string fileDate = System.DateTime.Now.ToFileTime().ToString();
        // The tick string from ToFileTime names the file "89.<ticks>.xml" and is repeated in the
        // Date attribute.
        string filePath = Application.persistentDataPath + "//" + currentName + "." + fileDate + ".xml";

        //根据字符串规则保存文件名
        XmlElement root = doc.CreateElement("SaveFile");
        // All four values go into the display name. For example, 200, 400, 12 and 10 give
        // "工形截面200×400×12×10".
        root.SetAttribute("FileName", "工形截面" + items[1].value + "×" + items[2].value + "×" + items[3].value + "×" + items[4].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", fileDate);
        doc.AppendChild(root);
        // One Item element is written per GameItem, in the same index order loadFile reads.
        foreach (GameItem item in items)
        {
            XmlElement node = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(node));
        }
        doc.Save(filePath);
    }
    public void loadFile(string fileName)
    {
        // The name is appended directly to persistentDataPath, so it must include the leading
        // separator.
        if (fileName == string.Empty) return;
        XmlDocument doc = new XmlDocument();
        // Disables resolution of external resources referenced by the loaded XML.
        doc.XmlResolver = null;
        string filePath = Application.persistentDataPath + fileName;
        doc.Load(filePath);
        XmlNode root = doc.SelectSingleNode("SaveFile");
        XmlNodeList nodeLists = root.ChildNodes;
        int count = nodeLists.Count;
        // Node i's Value attribute is assigned to items[i]. The file must not hold more Item nodes
        // than there are items.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLists[i].Attributes["Value"].Value;
        }
        new AlertContainer("文件已加载成功", false);
        // Clearing the pending name ensures the file is loaded only once.
        SettingParas.fileName = string.Empty;
    }
}
