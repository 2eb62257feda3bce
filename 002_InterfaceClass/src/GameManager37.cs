/*
 * Shows the stored and derived section properties of one catalogue row and runs three calculations
 * on it: weight from a length, slenderness about an axis, and moment of inertia after shifting an
 * axis. The row is the XmlNode shared through GameManagerHelper.node. Start builds the UI items
 * and settings popups from "Xmls/37". loadGameItems then derives area, radii, section moduli and
 * Ix1 into fields, and propertyCalculate formats those fields and the raw attributes in the units
 * held in SettingParas. Each settings callback changes SettingParas and reruns propertyCalculate,
 * so the node and the derived fields must be set before any callback fires.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

using InterfaceClass;
using Algorithm;

public class GameManager37
    : MonoBehaviour
    , IReturnCtrl
    , IHelpCtrl
    , ISetCtrl
    , ISaveCtrl
    , ICalculateCtrl
    , IClearCtrl
{
    /// <summary>
    /// Indexed by position in the scene XML. Indices 1-3 are the dimensions, 5 the area, 7 the
    /// mass, 10-24 the geometric values, 26 the calculation dropdown, 27 the axis dropdown and 28
    /// the length/distance input.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;
    private string m_typeStr;
    private string m_spriteStr;
    /// <summary>
    /// Shared static storage, so this scene reads whatever row was selected before it loaded;
    /// attributrs re-reads its attributes on every access.
    /// </summary>
    private XmlNode node
    {
        set { GameManagerHelper.node = value; }
        get { return GameManagerHelper.node; }
    }
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }
    /// <summary>
    /// Held only so saveFile can write them into the saved XML.
    /// </summary>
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

    /// <summary>
    /// Derived once per scene load in loadGameItems, in cm-based units (A in cm², radii in cm,
    /// moduli in cm³, Ix1 in cm⁴). propertyCalculate converts them for display on every settings
    /// change.
    /// </summary>
    private double A;
    private double ix0;
    private double Wx0max;
    private double Wx0min;
    private double ix;
    private double iy;
    private double Ix1;
    
    void Start()
    {
        Umeng.Analytics.Event("冷弯卷边等边角钢");
        currentName = "37";
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        
        //判断是否加载文件
        loadFile(SettingParas.fileName);

        // Must precede loadGameItems, which writes into items by index.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);

        // The rich-text size tag renders the trailing 0 smaller in item 20's label.
        items[20].setElementsWhenSpecial("e<size=40>0</size>");

        items[26].addListiner( dropdowns1Changed );
        // Hidden to match dropdown index 0 (weight), which needs no axis choice; dropdowns1Changed
        // toggles it from then on.
        items[27].setAvtive(false);

        // The popup order is fixed: 0 show units, 1 decimals, 2 size unit, 3 area unit, 4 property
        // unit, 5 mass unit. Each is seeded from SettingParas before its listener is attached.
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
        // Records which section type to return to before the main scene replaces this one.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Relabels input items[28] to match the calculate switch. Index 0 is length L in m for weight;
    /// index 1 is effective length Lo in m for slenderness; any other index is shift distance c in
    /// cm. Only index 0 hides the axis dropdown.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[28] as GameInput2;
        if (index == 0)
        {
            items[27].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if(index == 1)
        {
            items[27].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[27].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    public void setInstructElements()
    {
    }

    /// <summary>
    /// Non-premium accounts get the purchase window and nothing is calculated. Unparsable input
    /// leaves inputValue at 0 rather than failing.
    /// </summary>
    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        
        string str = string.Empty;
        double inputValue = 0;
        double.TryParse(items[28].value, out inputValue);
        // An index outside 0-2 leaves str empty, so the result label is simply cleared.
        switch (items[26].selectedIndex)
        {
            case 0:
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Dropdown index 0 maps to axis 1 (x), using ix or Ix. Any other index maps to
                // axis 2 (y), using iy or Iy.
                int slendernessAxis = items[27].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                int shiftAxis = items[27].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }
        
        // Emptied first so DOTween types the new text in over one second from a blank label.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1);
    }

    /// <summary>
    /// Only triggers LabelCtrl fade animations on the input and the result label; no field or
    /// setting is touched here.
    /// </summary>
    public void clearBtnClicked()
    {
        items[28].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    
    //点击设置中是否显示单位
    private void settingsToggles1Changed(bool value)
    {
        // Persisted to the shared settings and applied to every item, including non-numeric ones.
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
        // Non-integer text is ignored with no alert and no reset of the field.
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
                // Restores the popup field to the last accepted value so it never shows a rejected
                // number.
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to the enum, so dropdown order must match
        // LengthUnit's member order.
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
        // ToFileTime gives a tick count that also serves as the Date attribute and makes each
        // save's file name distinct, e.g. "37.<ticks>.xml".
        string date = DateTime.Now.ToFileTime().ToString();
        filepath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile"); //创建名为"SaveFile"的节点
        // The display name is built from the raw b and a attributes, so it stays in catalogue
        // units whatever display unit is set.
        longFileName = "冷弯卷边等角" + attributrs["b"].Value + "×" + attributrs["a"].Value;
        root.SetAttribute("FileName", longFileName);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", date);
        // Records the row index from GameManagerHelper alongside the type, so the saved entry
        // identifies a specific section.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + "");

        xmlDoc.AppendChild(root);
        xmlDoc.Save(filepath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面");
    }

    //读取文件
    public void loadFile(string fileName)
    {
        // Scenes opened without a saved file pass an empty name and get no alert.
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功");
        // Cleared so the "loaded" alert is not shown again on the next scene entry.
        SettingParas.fileName = string.Empty;
    }

    //运用公式进行计算
    private void loadGameItems(XmlNode node)
    {
        // Any missing attribute throws here via a null indexer result. double.Parse also throws on
        // malformed values, unlike the TryParse used for user input.
        XmlAttributeCollection attribute = node.Attributes;
        items[1].value = attribute["h"].Value;
        items[2].value = attribute["b"].Value;
        items[3].value = attribute["t"].Value;
        double m = double.Parse(attribute["m"].Value);
        // Area comes from the mass per metre, rounded to 3 places; for example m = 1.57 gives A =
        // 2.0.
        A = MathTools.Round(m / 0.785, 3);
        double h = double.Parse(attribute["h"].Value);
        double y0 = double.Parse(attribute["y0"].Value);
        double Ix0 = double.Parse(attribute["Ix0"].Value);
        ix0 = SectionCalculation.getRadiusOfInertia(Ix0, A);
        // Section modulus at distance y0 from the axis. y0 is in cm, matching the cm conversion
        // applied to it in propertyCalculate.
        Wx0max = Ix0 / y0;
        // h is stored in mm (converted from mm in propertyCalculate), so dividing by 10 puts it in
        // cm before subtracting y0. The other fibre lies h/10 − y0 away, e.g. h = 100, y0 = 3
        // gives a divisor of 7.
        Wx0min = Ix0 / ((h / 10) - y0);
        double Ix = double.Parse(attribute["Ix"].Value);
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        double Iy = double.Parse(attribute["Iy"].Value);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        // Parallel-axis shift of Ix0 by y0: Ix1 = Ix0 + A·y0². For example Ix0 = 10, A = 2, y0 =
        // 1.5 gives 14.5.
        Ix1 = Ix0 + A * y0 * y0;
        
        items[7].setElementSpecialSize();
        items[11].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[17].setElementSpecialSize();
        items[19].setElementSpecialSize();
        items[21].setElementSpecialSize();
        items[22].setElementSpecialSize();
        // k is shown as stored; propertyCalculate does not rewrite items[23].
        items[23].value = attribute["k"].Value;
        items[23].setElementSpecialSize();
        items[24].setElementSpecialSize();
        // Runs last because it reads every derived field set above.
        propertyCalculate();
    }

    /// <summary>
    /// Rewrites every numeric item from the current node and derived fields using the units and
    /// decimals in SettingParas. It is safe to rerun because it only overwrites. The second
    /// argument of each Convert call names the unit the source value is stored in: dimensions in
    /// mm, everything else in cm, and mass in kg.
    /// </summary>
    private void propertyCalculate()
    {
        //截面尺寸
        items[1].value = 
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[2].value = 
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value = 
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        // Items 1-3 share the section-size unit label.
        for (int i = 1; i <= 3; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        //截面面积
        items[5].value =
            MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // The area unit string carries only the length unit, so the square is appended here; other
        // items likewise append ³, ^4 or ^6 to match their dimension.
        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //几何特征
        items[10].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["y0"].Value), LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[11].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix0"].Value), LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[12].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix0, LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[13].value =
            MathTools.RoundStr(UnitTools.ConvertLength3(Wx0max, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[14].value =
            MathTools.RoundStr(UnitTools.ConvertLength3(Wx0min, LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[15].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[16].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[17].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[18].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[19].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(Ix1, LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[20].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["e0"].Value), LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //几何特征——薄壁特征
        items[21].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["It"].Value), LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[22].value =
            MathTools.RoundStr(UnitTools.ConvertLength6(double.Parse(attributrs["Iw"].Value), LengthUnit.cm), true);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^6");

        items[24].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ww"].Value), LengthUnit.cm), true);
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        //一般特征
        items[7].value =
            MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // Mass is per metre, so "/m" follows whichever mass unit is chosen.
        items[7].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
