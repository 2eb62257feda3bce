/*
 * Drives the scene for one steel section whose data come from the XmlNode shared through
 * GameManagerHelper. Start builds the UI items and settings popups from the "Xmls/11" layout. It
 * then calls loadGameItems, which reads the node's dimensions, derives A, ix, iy, Wx and Wy, and
 * calls propertyCalculate to show the values in the units held in SettingParas. Settings handlers
 * update SettingParas and call propertyCalculate again, so shown numbers are rebuilt from the
 * node's attributes rather than converted from the displayed text. calculateBtnClicked uses slot
 * 22 to pick a weight, slenderness or moment-of-inertia shift result, and saveFile writes a small
 * favourite XML.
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

public class GameManager11 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    // 截面
    private GameItem[] items;

    // 弹窗
    private PopContainerItem[] popItems;

    private Text resultLb;

    /// <summary>
    /// Forwards to the static GameManagerHelper.node, so this scene reads the same node that any
    /// other code stored there.
    /// </summary>
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    /// <summary>
    /// Evaluated on every access: a null node throws here, and an attribute name the node lacks
    /// gives null, so the .Value that follows throws.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }
    private string currentName;

    private string m_typeStr;
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }

    private string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    // 算法参数
    #region 转换参数

    private double A;
    /// <summary>
    /// Derived once in loadGameItems and only formatted by propertyCalculate, so they must be set
    /// before its first run; calculateBtnClicked also reads A, ix and iy.
    /// </summary>
    private double ix;
    private double iy;
    private double Wx;
    private double Wy;

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        Umeng.Analytics.Event("热轧工字钢");
        currentName = "11";

        Transform canvasTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = canvasTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // 加载存档
        loadFile(SettingParas.fileName);

        // Items must exist before loadGameItems, which writes to fixed slots; the layout must
        // supply at least 25 items because slots up to 24 are used.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);
        // Slot 22 chooses the calculation: its index relabels the input in dropdowns1Changed and
        // selects the branch in calculateBtnClicked.
        items[22].addListiner(dropdowns1Changed);
        // Slot 23 holds the axis choice; it is hidden here and again for index 0, the weight case,
        // which does not read it.
        items[23].setAvtive(false);

        // Popup slots 0 to 5 each pair a control with one SettingParas value, seeded with the
        // current value and given its handler; slot 4 is bound to propertyUnit and slot 5 to
        // massUnit.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);

        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);

        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);

        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);

        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[3].addListiner(settingsDropdowns2Changed);

        popItems[4].setElement((int)SettingParas.propertyUnit);
        popItems[4].addListiner(settingsDropdowns3Changed);

        popItems[5].setElement((int)SettingParas.massUnit);
        popItems[5].addListiner(settingsDropdowns4Changed);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void returnBtnClicked()
    {
        // Records this scene's id in MainManager.nodeID before loading MainScene.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 下拉菜单
    /// </summary>
    /// <param name="index"></param>
    private void dropdowns1Changed(int index)
    {
        // Slot 24 is the value input; if it is not a GameInput2 the cast gives null and the label
        // writes below throw.
        GameInput2 input = items[24] as GameInput2;

        // Index 0 asks for a length L in m, index 1 for a computed length Lo in m with the axis
        // choice shown, and every other index for a shift distance c in cm.
        if (index == 0)
        {
            items[23].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[23].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[23].setAvtive(true);

            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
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
        // Non-senior accounts get the purchase window instead and no result is computed.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // Input that cannot be parsed leaves inputValue at 0, so the calculation still runs with zero
        // length or distance.
        double.TryParse(items[24].value, out inputValue);

        // There is no default branch, so an index outside 0 to 2 leaves resultStr empty and only
        // clears the label.
        switch (items[22].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Axis selector index 0 gives axis 1, which pairs with ix; any other index gives
                // axis 2 and iy.
                int slendernessAxis = items[23].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                int shiftAxis = items[23].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    // The shift uses the node's raw Ix or Iy, not the unit-converted display,
                    // together with A from loadGameItems.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }

        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1);
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void clearBtnClicked()
    {
        items[24].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// 参数设置
    /// </summary>
    /// <param name="value"></param>
    private void settingsToggles1Changed(bool value)
    {
        // The flag is stored in SettingParas and applied to every item's unit label; no values are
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
        // Text that is not an integer is ignored with no alert and no reset of the field.
        if (int.TryParse(valueStr, out decimalCount))
        {
            // Accepted range is 0 to 10 inclusive: 3 is stored and the values are re-rounded,
            // while 12 or -1 raises an error alert and the field is set back to the current
            // Decimal.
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
        // The dropdown index is cast straight to the enum, so option indexes must equal
        // LengthUnit's numeric values.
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
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();

        AlertContainer ac = new AlertContainer("参数设置成功", false);
    }

    private void settingsDropdowns4Changed(int value)
    {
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

        // ToFileTime counts 100-nanosecond ticks, so two saves get distinct file names unless made
        // in the same tick; the same string is stored as the Date attribute.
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
        // Nothing happens for an empty name; a null name is not equal to string.Empty and so still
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
        // Slots 3 to 8 and 12 get raw attribute text here, which propertyCalculate at the end
        // overwrites with converted values; slot 0 keeps its prefixed type.
        XmlAttributeCollection col = node.Attributes;

        items[0].value = "工" + col["Type"].Value;
        items[3].value = col["h"].Value;
        items[4].value = col["b"].Value;
        items[5].value = col["d"].Value;
        items[6].value = col["t"].Value;
        items[7].value = col["r"].Value;
        items[8].value = col["r1"].Value;

        items[12].value = col["m"].Value;
        items[12].setElementSpecialSize();
        double m = double.Parse(col["m"].Value);
        // A is m divided by 0.785 and rounded to 3 places: m = 14.2 gives 18.089.
        A = MathTools.Round(m / 0.785, 3);

        double Ix = double.Parse(col["Ix"].Value);
        items[15].setElementSpecialSize();
        double Iy = double.Parse(col["Iy"].Value);
        items[16].setElementSpecialSize();
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);

        // Wx is 20 × Ix / h and Wy is 20 × Iy / b: Ix = 245 with h = 100 gives Wx = 49.
        Wx = 20 * Ix / double.Parse(col["h"].Value);
        Wy = 20 * Iy / double.Parse(col["b"].Value);

        propertyCalculate();
    }

    /// <summary>
    /// 属性计算
    /// </summary>
    private void propertyCalculate()
    {
        // 截面规格
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        // Each call re-reads the raw attributes, so switching units repeatedly never compounds
        // rounding from earlier displays.
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r1"].Value), LengthUnit.mm), true);
        // 截面特征
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // 质量
        items[12].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // 惯性矩
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        // 转换单位
        for (int i = 3; i <= 8; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        // Area gets a squared suffix, moments a fourth power, moduli a cube and mass a per-metre
        // suffix on the chosen unit string.
        items[10].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[12].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
