/*
 * Drives the rail-section scene. Start loads the shared XML node, derives the area A from the mass
 * per metre and the second centroid distance y2 from the height, and then propertyCalculate fills
 * the property fields converted into the user's chosen units. The check-type dropdown relabels the
 * one numeric input and shows or hides the axis dropdown. For senior accounts, the calculate
 * button runs a weight, slenderness or inertia-shift check with that input. Every settings handler
 * writes to the global SettingParas and then calls propertyCalculate again, so the shown values
 * follow the current units and decimal places.
 */
using System.Xml;
using InterfaceClass;
using Algorithm;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using System;

public class GameManager74 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    #region Variables

    /// <summary>
    /// Fixed indexes from the Xmls/74 layout: 0 is the type, 3–6 the section dimensions, 8 the
    /// area, 10 the mass, 13–19 the section properties, 21 the check-type dropdown, 22 the axis
    /// dropdown and 23 the numeric input.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Mirrors the static GameManagerHelper.node; the calculations below read the raw attribute
    /// values through attributrs instead of the shown text.
    /// </summary>
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    /// <summary>
    /// Derived once in loadGameItems and reused by propertyCalculate and the slenderness and shift
    /// checks.
    /// </summary>
    private double A, y2;

    #endregion

    #region Methods MonoBehaviour

    private void Start()
    {
        Umeng.Analytics.Event("铁路用热轧钢轨");
        currentName = "74";
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // loadGameItems has to run after the items exist and before the settings panel is built,
        // because it sets A and y2, which the later recalculations need.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);

        items[21].addListiner(dropdowns1Changed);
        // The axis dropdown stays hidden until a slenderness or shift check is chosen.
        items[22].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);
        // Each unit dropdown is preset from its enum's integer value, so the option order has to
        // follow the enum order.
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

    #region Methods IReturnCtrl

    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    #endregion

    #region Methods ICalculateCtrl

    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[23] as GameInput2;
        // Index 0 is the weight check, which needs only a length in metres. Index 1 is
        // slenderness, which needs an axis and a calculation length. Any other index is the shift,
        // which needs an axis and a distance in cm.
        if (index == 0)
        {
            items[22].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[22].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[22].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }

    }

    #endregion

    #region Methods IHelpCtrl

    public void setInstructElements()
    {
    }

    #endregion

    #region Methods ICalculateCtrl

    public void calculateBtnClicked()
    {
        // Accounts that are not senior get the purchase window, and nothing is parsed or
        // calculated.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        // 计算结果
        string result = string.Empty;
        // 构件长度
        double inputValue = 0;
        double.TryParse(items[23].value, out inputValue);
        // 验算项目
        switch (items[21].selectedIndex)
        {
            // 钢梁质量验算
            case 0:
                result = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            // 钢梁长细比验算
            case 1:
                // The axis number is the dropdown index plus one, so 1 selects Ix and 2 selects
                // Iy.
                int slendernessAxis = items[22].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    double Ix = double.Parse(attributrs["Ix"].Value);
                    // The radius of gyration is sqrt(I / A); for example Ix 1600 and A 100 give a
                    // radius of 4.
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, Math.Sqrt(Ix / A));
                }
                else
                {
                    double Iy = double.Parse(attributrs["Iy"].Value);
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, Math.Sqrt(Iy / A));
                }
                break;
            // 惯性矩平移
            case 2:
                int shiftAxis = items[22].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    // Here inputValue holds the shift distance c in cm, not a length.
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
            default:
                break;
        }
        // Cleared first so that DOText types the new result over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1f);
    }

    #endregion

    #region Methods IClearCtrl

    public void clearBtnClicked()
    {
        // Only the numeric input and the result label fade out; the section properties stay.
        items[23].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region Methods inherited from ISetCtrl

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                // Refreshes the shown properties so they are rounded to the new number of decimal
                // places.
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                // Restores the field to the last accepted count after an out-of-range entry.
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast directly to LengthUnit, so the option order has to match the
        // enum.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsDropdowns4Changed(int value)
    {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    public void saveFile(string fileName)
    {
        // 获取XML文档对象
        XmlDocument doc = new XmlDocument();
        // 获取系统时间（1601年1月1日开始到现在的100纳秒间隔数）
        string dateStr = DateTime.Now.ToFileTime().ToString();
        // 拼字符串，用于创建文件
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";
        // 创建根节点对象
        XmlElement root = doc.CreateElement("SaveFile");
        // The file name uses the type text shown in items[0] rather than reading the node; the
        // file itself holds only root attributes that identify the scene and node.
        root.SetAttribute("FileName", "铁路钢轨" + items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);

        doc.Save(path);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    public void loadFile(string fileName)
    {
        // An empty name returns with no alert; otherwise the alert is shown and the global name is
        // cleared so it is not announced again.
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    /// <summary>
    /// 根据节点信息填充界面
    /// </summary>
    /// <param name="node"></param>
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attrs = node.Attributes;
        items[0].value = attrs["Type"].Value;
        items[3].value = attrs["h"].Value;
        items[4].value = attrs["B"].Value;
        items[5].value = attrs["b"].Value;
        items[6].value = attrs["tw"].Value;
        double m = double.Parse(attrs["m"].Value);
        // A is derived from the mass per metre m and rounded to 3 places; for example m 60 gives
        // 60 / 0.783333 ≈ 76.596.
        A = MathTools.Round(m / 0.783333, 3);
        double h = double.Parse(attrs["h"].Value);
        double y1 = double.Parse(attrs["y1"].Value);
        // h is divided by 10 before subtracting y1; propertyCalculate converts h from mm and y1
        // from cm. For example h 176 and y1 8.1 give y2 9.5.
        y2 = (h / 10) - y1;

        // Marks the mass, Ix and Iy fields for special sizing before values are written into them.
        items[10].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[18].setElementSpecialSize();

        // This call overwrites the raw dimension strings written above with values converted into
        // the current unit.
        propertyCalculate();
    }

    private void propertyCalculate()
    {
        // Every value is converted again from the raw attribute, not from the shown text, so
        // repeated unit changes do not add rounding errors. The second argument gives the unit the
        // data is stored in: mm here.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["tw"].Value), LengthUnit.mm), true);
        // Items 3–6 share the section-size unit label.
        for (int i = 3; i <= 6; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        // ConvertLength2, 3 and 4 are used for area, section modulus and moment of inertia,
        // matching the ², ³ and ^4 appended to the unit labels.
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[8].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // y1 and the computed y2 are stored in cm and are shown in the section-property unit.
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["y1"].Value), LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[14].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(y2, LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + '^' + "4");

        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["W1"].Value), LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + '³');

        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["W2"].Value), LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + '³');

        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + '^' + "4");

        items[19].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy"].Value), LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + '³');

        // Mass per metre is stored in kg, and "/m" is added to the chosen mass unit.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[10].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion

    #region Properties 

    /// <summary>
    /// Hold the strings that saveFile writes as TypeStr and SpriteStr; this class only reads them.
    /// </summary>
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    #endregion
}
