/*
 * Shows the properties of one round-tube catalogue row, taken from the XmlNode shared through
 * GameManagerHelper.node, and runs weight, slenderness and axis-shift calculations on it. Start
 * builds items and settings popups from "Xmls/38". loadGameItems computes area, moment of inertia,
 * radius and section modulus from d, t and m, and propertyCalculate formats them in the units held
 * in SettingParas. Each settings callback changes SettingParas and reruns propertyCalculate, so
 * loadGameItems must run first.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

using InterfaceClass;
using Algorithm;

public class GameManager38
    : MonoBehaviour
    , IReturnCtrl
    , IHelpCtrl
    , ISetCtrl
    , ISaveCtrl
    , ICalculateCtrl
    , IClearCtrl
{
    /// <summary>
    /// Indexed by scene XML position: 1-2 are d and t, 4 the area, 6 the mass, 9-11 I, i and W, 13
    /// the calculation dropdown, 14 the axis dropdown and 15 the input.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;
    private string m_typeStr;
    private string m_spriteStr;
    private double A;
    private double I;
    private double i;
    private double W;
    private XmlNode node
    {
        set { GameManagerHelper.node = value; }
        get { return GameManagerHelper.node; }
    }
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }
    public string typeStr
    {
        set { m_typeStr = value; }
        get { return m_typeStr; }
    }

    public string spriteStr
    {
        set { m_spriteStr = value; }
        get { return m_spriteStr; }
    }
    void Start()
    {
        Umeng.Analytics.Event("冷弯薄壁圆钢管");
        currentName = "38";
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //判断是否加载文件
        loadFile(SettingParas.fileName);

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);

        // Items 14 and 15 pair with this dropdown. Item 14 starts hidden because index 0 (weight)
        // needs no axis.
        items[13].addListiner( dropdowns1Changed );
        items[14].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner( settingsToggles1Changed );

        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner( settingsInputEnded );

        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner( settingsDropdowns1Changed );

        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[3].addListiner( settingsDropdowns2Changed );

        popItems[4].setElement((int)SettingParas.propertyUnit);
        popItems[4].addListiner( settingsDropdowns3Changed );

        popItems[5].setElement((int)SettingParas.massUnit);
        popItems[5].addListiner( settingsDropdowns4Changed );
    }

    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Mirrors the calculate switch: L in m for weight, Lo in m for slenderness, and c in cm for
    /// the axis shift. Index 1 or 2 shows the axis dropdown.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[15] as GameInput2;
        if (index == 0)
        {
            items[14].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[14].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[14].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    public void setInstructElements()
    {
    }

    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string str = string.Empty;
        double inputValue = 0;
        // Unparsable input leaves inputValue at 0 instead of failing.
        double.TryParse(items[15].value, out inputValue);
        switch (items[13].selectedIndex)
        {
            case 0:
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // A circle has the same radius about every centroidal axis, so axis 1 and i are
                // used whatever items[14] shows.
                str = SectionCalculation.slendernessRatioCalculateStr(1, inputValue, i);
                break;
            case 2:
                // Uses the computed I; the node has no separate Ix/Iy here. An index outside 0-2
                // leaves str empty and the label is cleared.
                str = SectionCalculation.momentOfInertiaMoveCalculateStr(1, I, A, inputValue);
                break;
        }
        
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1);
    }

    public void clearBtnClicked()
    {
        items[15].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    
    //点击设置中是否显示单位
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功");
    }

    //设置几位有效小数
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is ignored with no alert or reset; out-of-range integers revert the
        // field to the current setting.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数");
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
        // The dropdown index is cast straight to the enum, so the dropdown order must match
        // LengthUnit.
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

    //保存文件
    public void saveFile(string fileName)
    {
        string filepath, longFileName;
        XmlDocument xmlDoc = new XmlDocument(); //新建XML文档
        string date = DateTime.Now.ToFileTime().ToString();
        // The file name is the type plus the file-time tick count, which is also stored as Date.
        filepath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile"); //创建名为"SaveFile"的节点
        // Built from the raw d and t attributes, independent of the display unit.
        longFileName = "冷弯圆管" + attributrs["d"].Value + "×" + attributrs["t"].Value;
        root.SetAttribute("FileName", longFileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", date);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + "");

        xmlDoc.AppendChild(root);
        xmlDoc.Save(filepath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面");
    }

    //读取文件
    public void loadFile(string fileName)
    {
        // An empty name means the scene was opened normally; otherwise the alert shows once and
        // the shared name is cleared.
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功");
        SettingParas.fileName = string.Empty;
    }

    //运用公式进行计算
    private void loadGameItems(XmlNode node)
    {
        // Missing or malformed attributes throw from double.Parse here.
        XmlAttributeCollection attribute = node.Attributes;
        items[1].value = attribute["d"].Value;
        items[2].value = attribute["t"].Value;
        double m = double.Parse(attribute["m"].Value);
        // Area from the mass per metre, rounded to 3 places; for example m = 1.57 gives A = 2.0.
        A = MathTools.Round(m / 0.785, 3);
        // d and t are stored in mm (propertyCalculate converts them from mm), so dividing by 10
        // gives cm to match A.
        double d = double.Parse(attribute["d"].Value) / 10;
        double t = double.Parse(attribute["t"].Value) / 10;
        // Inner diameter of the tube.
        double d0 = d - 2 * t;
        // Annulus moment of inertia, π/64·(d⁴ − d0⁴). For d = 2, t = 0.2: d0 = 1.6, 16 − 6.5536 =
        // 9.4464, so I ≈ 0.4637 cm⁴.
        I = Math.PI / 64 * ((d * d * d * d) - (d0 * d0 * d0 * d0));
        i = SectionCalculation.getRadiusOfInertia(I, A);
        W = 2 * I / d;

        items[6].setElementSpecialSize();
        items[9].setElementSpecialSize();
        // Must follow the field assignments above, since propertyCalculate reads them.
        propertyCalculate();
    }

    /// <summary>
    /// Rewrites every numeric item in the current units and decimals, and can be rerun at any time.
    /// Each Convert call's second argument names the stored unit: mm for d and t, cm for derived
    /// values, kg for mass.
    /// </summary>
    private void propertyCalculate()
    {
        //截面尺寸
        items[1].value =
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[2].value =
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        //截面面积
        items[4].value =
            MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // The unit string is the bare length unit, so the power is appended to suit each quantity.
        items[4].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //几何特征
        items[9].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(I, LengthUnit.cm), true);
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[10].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(i, LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[11].value =
            MathTools.RoundStr(UnitTools.ConvertLength3(W, LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        //一般特征
        items[6].value =
            MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // Mass is per metre, so "/m" follows the chosen mass unit.
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
