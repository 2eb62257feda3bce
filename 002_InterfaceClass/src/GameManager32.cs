/*
 * Same screen flow for a cold-formed equal-leg angle section (key "32"), with more derived values.
 * loadGameItems reads m, h, y0, Ix0, Ix and Iy from the shared node and computes A, the x0-axis
 * moduli, the radii ix, iy and ix0, and Ix1. propertyCalculate shows these values, plus the node's
 * y0, e0 and It, in the chosen units. Settings handlers update SettingParas and redraw through
 * propertyCalculate. The calculate button reads a mode dropdown and, for the slenderness and
 * inertia-shift checks, an axis selector that switches between x and y data.
 */
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Algorithm;

public class GameManager32 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Addressed by fixed index: 1 and 2 hold h and t, 4 the area, 6 the mass, 9 to 20 the section
    /// properties, 22 the mode dropdown, 23 the axis selector and 24 the numeric input.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// In order: the unit-label toggle, the decimal-count input, then the size, area, property and
    /// mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;
    private Text resultLb;//计算结果文本框

    private string currentName;//当前截面名称
    private string m_typeStr;//截面类别，例如工字钢，槽钢
    private string m_spriteStr;//截面详细名称，例如IA,Iam

    /// <summary>
    /// Backed by the static GameManagerHelper.node, shared through that field.
    /// </summary>
    private XmlNode node
    {
        set { GameManagerHelper.node = value; }
        get { return GameManagerHelper.node; }
    }

    /// <summary>
    /// A missing attribute gives null here, so the following .Value throws.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }

    /// <summary>
    /// typeStr and spriteStr are read back in this class only by saveFile.
    /// </summary>
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    //截面信息
    private double A;//截面积
    /// <summary>
    /// Derived from Ix0 and A; displayed as items[11].
    /// </summary>
    private double ix0;//回转半径
    /// <summary>
    /// Ix0 / y0, displayed as items[12].
    /// </summary>
    private double Wx0max;//截面模量
    /// <summary>
    /// Ix0 divided by (h / 10 - y0), displayed as items[13].
    /// </summary>
    private double Wx0min;//截面模量
    /// <summary>
    /// ix and iy feed the slenderness check for axis 1 and for any other axis respectively.
    /// </summary>
    private double ix;//回转半径x轴
    private double iy;//回转半径y轴
    /// <summary>
    /// Ix0 + A·y0², computed rather than read from the node.
    /// </summary>
    private double Ix1;//x1轴的惯性矩

    void Start()
    {
        Umeng.Analytics.Event("冷弯等边角钢");
        currentName = "32";
        var mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        loadFile(SettingParas.fileName);//读取计算历史信息

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Builds the items before loadGameItems writes into them.
        loadGameItems(GameManagerHelper.node);
        // The rich-text markup draws the title as "e" with a smaller "0".
        items[19].setElementsWhenSpecial("e<size=40>0</size>");
        items[22].addListiner(dropdowns1Changed);
        // Hidden to match mode 0, as dropdowns1Changed does for index 0.
        items[23].setAvtive(false);

        // Each popup item is first set from SettingParas and then wired to the handler that writes
        // it back.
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

    #region 按钮方法

    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void returnBtnClicked()
    {
        // Stores this section key in MainManager.nodeID before loading MainScene.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Relabels input items[24]: index 0 is length L in m with the axis selector hidden, 1 is
    /// effective length Lo in m, and any other index is shift distance c in cm with the selector
    /// shown.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        var input = items[24] as GameInput2;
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

    public void setInstructElements()
    {
    }

    /// <summary>
    /// 计算按钮点击
    /// </summary>
    public void calculateBtnClicked()
    {
        // Accounts without senior access get the purchase window and no calculation.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // Unparsable text leaves inputValue at 0, and the calculation still runs.
        double.TryParse(this.items[24].value, out inputValue);
        switch (this.items[22].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The axis is the selector index plus one: index 0 gives axis 1 and uses ix, and
                // any other index, for example 1 giving axis 2, uses iy.
                int slendernessAxis = this.items[23].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);//回转半径验算
                }
                else
                {
                    //y轴
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);//回转半径验算
                }
                break;
            case 2:
                // Same axis rule: axis 1 shifts the node's Ix, and any other axis shifts Iy, each
                // with A and the input distance.
                int shiftAxis = this.items[23].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);//惯性矩平移
                }
                else
                {
                    //y轴
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);//惯性矩平移
                }
                break;
        }

        //显示
        resultLb.text = string.Empty;
        // Clearing first makes DOText type the string into a blank label over one second.
        resultLb.DOText(resultStr, 1);
    }

    /// <summary>
    /// 清除按钮点击
    /// </summary>
    public void clearBtnClicked()
    {
        // Only fades the input's child LabelCtrl and the result label.
        items[24].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// Only toggles the unit labels, so the values are not recomputed.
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
    /// Non-integer text is ignored silently. Values from 0 to 10 are applied and redrawn, while
    /// "11" or "-1" shows an error and restores the old count in the popup.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// The dropdown index is cast straight to LengthUnit, so the option order must match the enum.
    /// </summary>
    private void settingsDropdowns1Changed(int value)
    {
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    /// <summary>
    /// Same cast, applied to the area unit.
    /// </summary>
    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Same cast, applied to the unit for moments, moduli and property lengths.
    /// </summary>
    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Cast to MassUnit, so option order must match that enum.
    /// </summary>
    private void settingsDropdowns4Changed(int value)
    {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 收藏按钮点击
    /// </summary>
    public void saveFile(string fileName)
    {
        //新建xml文档
        XmlDocument doc = new XmlDocument();
        //获取当前时间戳
        string timeStr = System.DateTime.Now.ToFileTime().ToString();
        //保存文件路径
        string savePath = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";
        // The ToFileTime ticks in the path make every save a new "32.<ticks>.xml" file. The
        // display name is the fixed prefix plus h×t.
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "冷弯等角" + attributrs["h"].Value + "×" + attributrs["t"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);
        doc.Save(savePath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// 加载计算列表历史数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadFile(string fileName)
    {
        // Only an exact empty string returns early; otherwise the alert shows and
        // SettingParas.fileName is cleared.
        if (fileName == string.Empty) return;

        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    #endregion

    #region 显示页方法
    /// <summary>
    /// 加载计算界面
    /// </summary>
    private void loadGameItems(XmlNode node)
    {
        var attrs = node.Attributes;
        //计算截面积
        double m = double.Parse(attrs["m"].Value);
        // Rounded to 3 places; for example m = 3.14 gives A = 4.0.
        A = MathTools.Round(m / 0.785, 3);
        //计算x0轴截面模量
        double h = double.Parse(attrs["h"].Value);
        double y0 = double.Parse(attrs["y0"].Value);
        double Ix0 = double.Parse(attrs["Ix0"].Value);
        Wx0max = Ix0 / y0;
        // Worked example: with Ix0 = 10, y0 = 1.5 and h = 50, Wx0max ≈ 6.667, h / 10 = 5, and
        // Wx0min = 10 / 3.5 ≈ 2.857.
        Wx0min = Ix0 / (h / 10 - y0);
        //计算x轴y轴回转半径
        double Ix = double.Parse(attrs["Ix"].Value);
        double Iy = double.Parse(attrs["Iy"].Value);
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        // Both radii need A, so they must follow the area line.
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        //计算x1轴惯性矩
        Ix1 = Ix0 + A * y0 * y0;
        //计算x0回转半径
        ix0 = SectionCalculation.getRadiusOfInertia(Ix0, A);

        // Ix1 above is Ix0 + A·y0²; for example Ix0 = 10, A = 4 and y0 = 1.5 give 19.
        items[6].setElementSpecialSize();
        items[10].setElementSpecialSize();//x0轴惯性矩
        items[14].setElementSpecialSize();//xc轴惯性矩
        items[16].setElementSpecialSize();//yc轴惯性矩
        items[18].setElementSpecialSize();//x1轴惯性矩
        items[20].setElementSpecialSize();//扭转惯性矩
        // Must run last, after every derived field is set.
        propertyCalculate();
    }

    /// <summary>
    /// 这个方法可以提供给 系统单位更换 后调用，刷新截面性质单位
    /// </summary>
    private void propertyCalculate()
    {
        //截面尺寸
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);//h
        // h and t are stored in mm and converted to the size unit.
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);//t
        // Gives both size items the size-unit label.
        for (int i = 1; i <= 2; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        //截面积
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // A is held in cm² and labelled with the area unit plus "²".
        items[4].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // Lengths held in cm (y0, the radii and e0) go through ConvertLengthIntoPropertyUnit.
        // Moments use ConvertLength4 and moduli use ConvertLength3.
        items[9].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["y0"].Value), LengthUnit.cm), true);//y0
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix0"].Value), LengthUnit.cm), true);
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix0, LengthUnit.cm), true);
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx0max, LengthUnit.cm), true);
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx0min, LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        // Uses the computed Ix1 instead of a node attribute.
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix1, LengthUnit.cm), true);//x1
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["e0"].Value), LengthUnit.cm), true);
        // The torsion value It is read directly from the node in cm⁴.
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["It"].Value), LengthUnit.cm), true);
        // Labels follow the conversions above: a plain unit for lengths, "^4" for moments and "³"
        // for moduli.
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        // Mass per metre is read in kg.
        items[6].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion

}
