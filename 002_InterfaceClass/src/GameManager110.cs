/*
 * Drives the scene for one steel section whose data come from the XmlNode shared through
 * GameManagerHelper. Start builds UI items and five settings popups from the "Xmls/110" layout. It
 * then calls loadGameItems, which fills the section from the node and calls propertyCalculate to
 * convert the raw dimensions, area A and mass m into the units in SettingParas. Settings handlers
 * update SettingParas and redraw. The only calculation is a weight from the input in slot 15 and
 * the node's m, and saveFile writes a favourite XML.
 */
using System;
using System.Xml;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Microsoft.Win32;
using Algorithm;
using InterfaceClass;

public class GameManager110 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    // 截面
    private GameItem[] items;

    // 弹窗
    private PopContainerItem[] popItems;

    private Text resultLb;

    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    /// <summary>
    /// Evaluated on every access; a null node throws, and a missing attribute name gives null so
    /// the following .Value throws.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }
    private string currentName;

    private string m_typeStr;
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }

    private string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        Umeng.Analytics.Event("轻型槽钢");
        currentName = "110";

        Transform canvasTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = canvasTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // 加载存档
        loadFile(SettingParas.fileName);

        // Items must exist before loadGameItems; the layout must supply at least 16 slots because
        // slot 15 is the value input.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);

        // Popup slots 0 to 4 are seeded from SettingParas and given handlers; slot 4 is bound to
        // massUnit, so this layout has no popup for propertyUnit.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);

        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);

        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);

        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);

        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[3].addListiner(settingsDropdowns2Changed);

        popItems[4].setElement((int)SettingParas.massUnit);
        popItems[4].addListiner(settingsDropdowns3Changed);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 说明书
    /// </summary>
    public void setInstructElements()
    {

    }

    /// <summary>
    /// 计算
    /// </summary>
    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // Unparsable input leaves inputValue at 0, so the weight is still computed, for a zero
        // length.
        double.TryParse(items[15].value, out inputValue);

        // Weight uses the raw input and the node's m; this fails if m is missing or not numeric.
        resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));

        // Emptied first so the one-second DOText tween writes the new result into a blank label.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void clearBtnClicked()
    {
        items[15].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// 参数设置
    /// </summary>
    /// <param name="value"></param>
    private void settingsToggles1Changed(bool value)
    {
        // Stored in SettingParas and applied to every item's unit label; the values are not
        // recalculated.
        SettingParas.isShowUnit = value;

        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }

        AlertContainer ac = new AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is ignored with no alert and the field is left as typed.
        if (int.TryParse(valueStr, out decimalCount))
        {
            // Accepted range is 0 to 10 inclusive: 4 is stored and the values re-rounded, while 11
            // gives an error alert and the field is reset to the current Decimal.
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                AlertContainer ac = new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                AlertContainer ac = new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to LengthUnit, so option indexes must equal the
        // enum's numeric values.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();

        AlertContainer ac = new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();

        AlertContainer ac = new AlertContainer("参数设置成功", false);
    }

    private void settingsDropdowns3Changed(int value)
    {
        // Cast straight to MassUnit, so option indexes must equal that enum's numeric values.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();

        AlertContainer ac = new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 收藏
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // ToFileTime counts 100-nanosecond ticks, so saves get distinct file names unless made in
        // the same tick; the same string is kept as Date.
        string date = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";

        XmlElement root = xmlDoc.CreateElement("SaveFile");
        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", this.typeStr);
        root.SetAttribute("SpriteStr", this.spriteStr);
        root.SetAttribute("Date", date);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + string.Empty);

        xmlDoc.AppendChild(root);
        xmlDoc.Save(path);

        AlertContainer ac = new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="fileName"></param>
    public void loadFile(string fileName)
    {
        // Nothing happens for an empty name; a null name is not equal to string.Empty and still
        // shows the alert.
        if (fileName == string.Empty)
            return;

        AlertContainer ac = new AlertContainer("文件已加载成功", false);
        // Clearing the shared name makes the next loadFile call from a Start return early, so the
        // alert shows once.
        SettingParas.fileName = string.Empty;
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="node"></param>
    void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection col = node.Attributes;

        // Slots 3 to 8 and 10 get raw attribute text here, which propertyCalculate at the end
        // overwrites with converted values; slot 0 keeps its prefixed type.
        items[0].value = "轻〔" + col["Type"].Value;
        items[3].value = col["h"].Value;
        items[4].value = col["b"].Value;
        items[5].value = col["d"].Value;
        items[6].value = col["t"].Value;
        items[7].value = col["r"].Value;
        items[8].value = col["r1"].Value;

        items[10].value = col["A"].Value;

        items[12].setElementSpecialSize();

        propertyCalculate();
    }

    /// <summary>
    /// 属性计算
    /// </summary>
    private void propertyCalculate()
    {
        // 截面规格
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        // Each call re-reads the raw attributes, so repeated unit switches never compound earlier
        // rounding; A is read from the node rather than derived.
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r1"].Value), LengthUnit.mm), true);
        // 截面特征
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength2(double.Parse(attributrs["A"].Value), LengthUnit.cm), true);
        // 质量
        items[12].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // 转换单位
        for (int i = 3; i <= 8; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        // The unit labels are rewritten on each call to match the converted numbers; area takes a
        // squared suffix and mass a per-metre one.
        items[10].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[12].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
