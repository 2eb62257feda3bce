/*
 * Runs the section-property calculator scene for a diamond tube, described by outer side a and
 * inner side a1. Start builds the items and settings pop-ups from the layout XML for node "87",
 * labels the two inputs, and loads any pending save file. The calculate handler parses items 1 and
 * 2, checks that the inner side is smaller, and animates the formatted result into the bottom
 * label. The settings handlers update shared SettingParas values. saveFile and loadFile copy item
 * values to and from XML under Application.persistentDataPath.
 */
using Algorithm;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class GameManager87 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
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
    /// Holds the unit the current values are expressed in. Each dropdown change converts from it
    /// and then advances it, and skipping that update would make the next conversion start from the
    /// wrong unit.
    /// </summary>
    LengthUnit orgSizeUnit = SettingParas.sizeUnit;
    // Use this for initialization
    void Start()
    {
        //MAU添加 统计菱形管截面计算
        currentName = "87";
        Umeng.Analytics.Event("菱形管截面计算");
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //创建item
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // Unity rich text renders the "1" at size 60, so the label reads as a with a small 1.
        items[2].setElementsWhenSpecial("a<size=60>1</size>");
        // Runs only once the items exist. An empty pending file name skips it.
        loadFile(SettingParas.fileName);
        //创建popItem
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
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
        double a;
        // A failed parse sets the value to 0 and clears isOK instead of aborting.
        if (!double.TryParse(items[1].value, out a))
        {
            a = 0;
            isOK = false;
        }
        double a1;
        if (!double.TryParse(items[2].value, out a1))
        {
            a1 = 0;
            isOK = false;
        }
        // The side check runs before the format check. An unparseable a becomes 0, so any a1 of 0
        // or more shows the side alert instead. Neither alert stops the result from being
        // computed.
        if (a1 >= a)
        {
            new AlertContainer("数据有误\n内宽应小于外宽", true);
        }
        else if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        string result = SectionCalculation.outputPropertyResults(SectionCalculation.diamondTubePropertyCalculate(a, a1), SettingParas.isShowUnit);
        resultLb.text = string.Empty;
        // The label is emptied so the one-second DOText animation types the result from scratch.
        resultLb.DOText(result, 1f, false);
    }
    public void clearBtnClicked()
    {
        foreach (GameItem item in items)
        {
            // Active labels under each item, including on the item object itself, are faded.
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
        // Only items 1 and 2 have unit labels to toggle. The flag also controls unit output in the
        // next result.
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is silently ignored. Out-of-range values restore the field
        // to the stored count.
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
        // The new unit is stored before converting, so the conversion helper sees both the old
        // unit (orgSizeUnit) and the new one.
        SettingParas.sizeUnit = (LengthUnit)value;

        StaticFunctions2.setItemsValueWithUnit(items[1], orgSizeUnit);
        StaticFunctions2.setItemsValueWithUnit(items[2], orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        orgSizeUnit = SettingParas.sizeUnit;
    }

    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string fileDate = System.DateTime.Now.ToFileTime().ToString();
        // The file is named "87.<ticks>.xml", with the ToFileTime tick string also stored as Date.
        string filePath = Application.persistentDataPath + "//" + currentName + "." + fileDate + ".xml";

        //根据字符串规则保存文件名
        XmlElement root = doc.CreateElement("SaveFile");
        // The display name records only the outer side. For example, a of 40 gives "菱形管截面 a=40".
        root.SetAttribute("FileName", "菱形管截面 a=" + items[1].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", fileDate);
        doc.AppendChild(root);
        // Items are written in array order, which loadFile maps back by index.
        foreach (GameItem item in items)
        {
            XmlElement node = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(node));
        }
        doc.Save(filePath);
    }
    public void loadFile(string fileName)
    {
        // The name is concatenated straight onto persistentDataPath, so it needs its own leading
        // separator.
        if (fileName == string.Empty) return;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        string filePath = Application.persistentDataPath + fileName;
        doc.Load(filePath);
        XmlNode root = doc.SelectSingleNode("SaveFile");
        XmlNodeList nodeLists = root.ChildNodes;
        int count = nodeLists.Count;
        // The i-th Item node's Value attribute fills items[i]. More nodes than items would index
        // past the array.
        for (int i = 0; i < count; i++)
        {
            items[i].value = nodeLists[i].Attributes["Value"].Value;
        }
        new AlertContainer("文件已加载成功", false);
        // Clearing the name keeps the file from being loaded again on a later Start.
        SettingParas.fileName = string.Empty;
    }
}
