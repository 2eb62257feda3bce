/*
 * Runs the screen for a square steel section taken from the shared XML node in
 * GameManagerHelper.node. Start derives the area, inertia, gyration radius and section modulus
 * from attributes "a" and "m" and keeps them in cm-based fields. It then wires the calculation and
 * settings controls built from "Xmls/22". Any unit or decimal change updates SettingParas and has
 * propertyCalculate convert the stored fields again for display. The calculate button uses the
 * same fields with the user's input, and saving writes an XML bookmark holding the node index. The
 * shared node must already be set when Start runs.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 热轧方钢
/// </summary>
public class GameManager22 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    #region Properties
    /// <summary>
    /// Items by position: 1 side length, 3 area, 5 mass per metre, 8 and 9 I, 10 and 11 radius of
    /// gyration, 12 and 13 W, 15 calculation mode, 16 axis and 17 the input value.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    /// <summary>
    /// Scene key "22", used for the scene XML path, the saved file name and MainManager.nodeID.
    /// </summary>
    private string currentName;
    #endregion

    #region SaveFile Properties
    /// <summary>
    /// Wraps the static GameManagerHelper.node that other scenes also read and write.
    /// </summary>
    private XmlNode node
    {
        get
        {
            return GameManagerHelper.node;
        }
        set
        {
            GameManagerHelper.node = value;
        }
    }
    /// <summary>
    /// Evaluated on every use, so reads of "a" and "m" go to the current shared node; a null node
    /// throws here.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get
        {
            return node.Attributes;
        }
    }
    /// <summary>
    /// Written to the saved file's TypeStr attribute; this class never sets it.
    /// </summary>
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
    /// <summary>
    /// Written to the saved file's SpriteStr attribute; this class never sets it.
    /// </summary>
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
    #endregion

    #region MonoBehavivur
    // Use this for initialization
    void Start()
    {
        Umeng.Analytics.Event("热轧方钢");

        currentName = "22";
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        //加载文件
        loadFile(SettingParas.fileName);

        //场景初始化
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Has to run after the items exist, because it fills both the displays and the fields used
        // later by the calculate button.
        loadGameItems(GameManagerHelper.node);

        items[15].addListiner(dropdowns1Changed);
        // Hidden because the mode starts at weight, which needs no axis.
        items[16].setAvtive(false);

        //设置界面初始化
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Pop-up slots 0 to 5 are the unit toggle, decimal count, and size, area, property and
        // mass unit dropdowns, each showing the current SettingParas value.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");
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
    #endregion

    #region IReturnCtr 返回界面逻辑
    public void returnBtnClicked()
    {
        // Tells the main scene which section type was open before switching to it.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    #endregion

    #region ICalculateCtrl 计算界面逻辑
    /// <summary>
    /// Index 0 asks for a length L in m and hides the axis choice. Index 1 asks for an effective
    /// length Lo in m, and any higher index for a distance c in cm, both with the axis choice
    /// shown.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[17] as GameInput2;
        if (index == 0)
        {
            items[16].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[16].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[16].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }
    /// <summary>
    /// Derived once in loadGameItems in cm-based units (cm², cm⁴, cm, cm³); display conversion
    /// leaves them untouched.
    /// </summary>
    private double A, Ix, Iy, ix, iy, Wx, Wy;
    public void setInstructElements()
    {

    }
    public void calculateBtnClicked()
    {
        // Without the senior flag only the purchase window opens.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string caculateResult = string.Empty;
        double inputValue = 0;
        // A failed parse leaves inputValue at 0, so blank input is calculated as zero.
        double.TryParse(items[17].value, out inputValue);
        // Unknown mode indexes keep the result empty.
        switch (items[15].selectedIndex)
        {
            case 0: //重量计算
                caculateResult = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1: //长细比计算
                // Dropdown index 0 becomes axis 1 and uses ix; any other index uses iy. Both hold
                // the same value for this section.
                int slendernessAxis = items[16].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    caculateResult = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    caculateResult = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2: //惯性矩计算
                // Index 0 shifts Ix and any other shifts Iy, with the area A and the input
                // distance.
                int shiftAxis = items[16].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    caculateResult = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Ix, A, inputValue);
                }
                else
                {
                    caculateResult = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Iy, A, inputValue);
                }
                break;
        }
        //显示
        resultLb.text = string.Empty;
        // Starts from the just-emptied label, so the text animates in over one second.
        resultLb.DOText(caculateResult, 1);
    }
    #endregion

    #region IClearCtrl 清空界面逻辑
    public void clearBtnClicked()
    {
        // Only the two labels fade; the mode, axis and computed fields remain.
        items[17].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    #endregion

    #region ISettingCtrl 设置界面逻辑
    private void settingsToggles1Changed(bool value)
    {
        // Shows or hides unit labels on all items; the values need no recompute.
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功");
    }
    /// <summary>
    /// Integers 0 to 10 are stored and trigger a redraw. Out-of-range numbers alert and put the old
    /// value back, and non-numeric text does nothing at all.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount < 0 || decimalCount > 10)
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
            else
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数");
            }
        }
    }
    private void settingsDropdowns1Changed(int value)
    {
        // Index cast directly to the enum, so the dropdown order follows the enum order. The
        // values are redrawn in the new unit.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换");
    }
    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功");
    }
    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功");
    }
    private void settingsDropdowns4Changed(int value)
    {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功");
    }
    #endregion

    #region ISaveCtrl 保存截面属性逻辑
    /// <summary>
    /// Ignores fileName. The name is built from "22" and the current FileTime, e.g.
    /// "22.&lt;ticks&gt;.xml", and the stored NodeIndex identifies the section instead of the
    /// values.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string dateTimeStr = DateTime.Now.ToFileTime() + "";
        string path = Application.persistentDataPath + "//" + currentName + "." + dateTimeStr + ".xml";
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "热轧方钢a=" + attributrs["a"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateTimeStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + "");
        doc.AppendChild(root);
        doc.Save(path);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面");
    }
    #endregion

    #region ILoadCtrl 加载截面属性逻辑
    /// <summary>
    /// Shows the loaded alert for a non-empty name and clears it so it is not shown again. The
    /// section data still come from the shared node.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功");
        SettingParas.fileName = string.Empty;
    }
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attrs = node.Attributes;
        double m = double.Parse(attrs["m"].Value);
        // Same area rule as mass per metre over 0.785: m = 7.85 gives 10 before MathTools.Round
        // with 3.
        A = MathTools.Round(m / 0.785, 3);
        items[5].setElementSpecialSize();
        double a = double.Parse(attrs["a"].Value) / 10;
        Ix = Iy = SectionCalculation.squareSteelICalculate(a);
        ix = iy = SectionCalculation.getRadiusOfInertia(Ix, A);
        Wx = Wy = Ix * 2 / a;
        items[8].setElementSpecialSize();
        items[9].setElementSpecialSize();

        propertyCalculate();
    }
    /// <summary>
    /// Converts the stored fields into the current units. The side length source unit is mm, the
    /// mass is kg and the rest are cm. The "a" and "m" attributes are re-read from the node on each
    /// call.
    /// </summary>
    private void propertyCalculate()
    {
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[3].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        items[5].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[5].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix, LengthUnit.cm), true);
        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy, LengthUnit.cm), true);
        items[8].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[10].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }
    #endregion
}
