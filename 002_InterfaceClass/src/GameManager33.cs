/*
 * Drives the scene for one steel section type: it reads a section's dimensions and properties from
 * the XML node shared through GameManagerHelper, derives area, radii of gyration and section
 * moduli, and shows them in the units chosen in SettingParas. Start builds the controls from the
 * "Xmls/33" layout, then loadGameItems computes the derived fields and propertyCalculate fills the
 * labels. That order is required because propertyCalculate reads A, ix, Wx and the other derived
 * fields. Settings popups write SettingParas and call propertyCalculate again. The calculate
 * button uses items[26] to pick a weight, slenderness or axis-shift calculation on the value in
 * items[28].
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <inheritdoc />
public class GameManager33 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so whichever section was selected before
    /// this scene loaded is what every method here reads.
    /// </summary>
    private XmlNode node
    {
        get { return GameManagerHelper.node; }
        set { GameManagerHelper.node = value; }
    }

    /// <summary>
    /// Fetches node.Attributes on each access; every double.Parse of an attribute below throws if
    /// that attribute is missing or not a number.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }

    /// <summary>
    /// Controls built from the layout XML and addressed by fixed index: 1-3 dimensions, 5 area, 7
    /// mass, 10-24 section properties, 26 calculation type, 27 axis, 28 input value.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// Settings controls: 0 unit toggle, 1 decimal places, and 2-5 the size, area, property and
    /// mass unit dropdowns, matching the listeners attached in Start.
    /// </summary>
    private PopContainerItem[] popItems;

    /// <summary>
    /// 文件信息
    /// </summary>
    private string m_typeStr;

    private string m_spriteStr;

    /// <summary>
    /// Written into the save file as TypeStr; nothing in this class assigns it, so it holds
    /// whatever a caller set before saveFile.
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

    /// <summary>
    /// 结果显示文本
    /// </summary>
    private Text resultLb;

    /// <summary>
    /// 当前场景名
    /// </summary>
    private string currentName;

    #region 截面数据

    /// <summary>
    /// 截面面积
    /// </summary>
    private double A;
    /// <summary>
    /// x轴回转半径
    /// </summary>
    private double ix;
    /// <summary>
    /// x轴抗弯截面模量
    /// </summary>
    private double Wx;
    /// <summary>
    /// Y轴惯性半径
    /// </summary>
    private double iy;
    /// <summary>
    /// Y轴抗弯截面模量右侧
    /// </summary>
    private double Wymax;
    /// <summary>
    /// Y轴抗弯截面模量左侧
    /// </summary>
    private double Wymin;
    /// <summary>
    /// BC轴惯性距
    /// </summary>
    private double Iy1;

    #endregion

    //启动
    private void Start()
    {
        //发送统计事件
        Umeng.Analytics.Event("冷弯槽钢");

        // Scene key used for the layout XML path, the return value in MainManager.nodeID and the
        // saved file's Type attribute.
        currentName = "33";
        var main = GameObject.Find("Canvas/MainContainer").transform;
        //结果显示文本
        resultLb = main.Find("BottomContainer/Label1").GetComponent<Text>();

        //首先加载传递的文件
        loadFile(SettingParas.fileName);

        //创建游戏控件
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        //加载控件内容
        loadGameItems(GameManagerHelper.node);

        // Uses a Unity rich-text size tag so the 0 after e is drawn smaller.
        items[19].setElementsWhenSpecial("e<size=40>0</size>");

        //添加选项改变监听
        items[26].addListiner(dropdowns1Changed);

        //设置下拉菜单二的
        items[27].setAvtive(false);

        //创建设置窗口控件
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);

        //设置绑定默认数据
        popItems[0].setElement(SettingParas.isShowUnit);
        // Decimal is passed as a string because this popup is a text input, while the unit popups
        // take the enum's integer index.
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[4].setElement((int)SettingParas.propertyUnit);
        popItems[5].setElement((int)SettingParas.massUnit);

        //设置单位
        popItems[0].addListiner(settingsToggles1Changed);
        // Handlers are attached only after the defaults above have been bound.
        popItems[1].addListiner(settingsInputEnded);
        popItems[2].addListiner(settingsDropdowns1Changed);
        popItems[3].addListiner(settingsDropdowns2Changed);
        popItems[4].addListiner(settingsDropdowns3Changed);
        popItems[5].addListiner(settingsDropdowns4Changed);
    }

    #region 返回按钮

    public void returnBtnClicked()
    {
        // Records this scene's key before loading the main scene, so the main scene can tell which
        // section type the user came back from.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    #endregion

    #region 设置公式类型

    /// <summary>
    /// 下拉菜单1选项改变
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        // Assumes items[28] is a GameInput2; if the layout gives it another type, input is null
        // and the label writes throw.
        var input = items[28] as GameInput2;

        switch (index)
        {
            // Mode 0 needs only a length, so the axis dropdown is hidden; modes 1 and 2 show it
            // because their result depends on the x or y axis.
            case 0:
                items[27].setAvtive(false);
                input.label1.text = "长度";
                input.titleLb.text = "L";
                input.label2.text = "m";
                break;
            case 1:
                items[27].setAvtive(true);
                input.label1.text = "计算长度";
                input.titleLb.text = "Lo";
                input.label2.text = "m";
                break;
            // Default covers mode 2 and any later index, switching the input to a shift distance
            // in cm.
            default:
                items[27].setAvtive(true);
                input.label1.text = "平移距离";
                input.titleLb.text = "c";
                input.label2.text = "cm";
                break;
        }
    }

    #endregion

    #region 计算

    /// <summary>
    /// 设置侧边栏内容
    /// </summary>
    public void setInstructElements()
    {
    }

    /// <summary>
    /// 计算按钮点击
    /// </summary>
    public void calculateBtnClicked()
    {
        // Ordinary accounts get the purchase window instead of a result.
        if (!SettingParas.isSeniorAccount)
        {
            //普通账户购买高级账户
            GameObject.Find("GameManager").GetComponent<PurchaseManager>()
                .createCalculatePurchaseWindow();
            return;
        }

        string result = string.Empty;

        double inputValue = 0;
        // On unparsable text TryParse leaves inputValue at 0, so the calculation still runs with a
        // zero input.
        double.TryParse(items[28].value, out inputValue);

        // An index above 2 matches no case and leaves result empty, which simply clears the label.
        switch (items[26].selectedIndex)
        {
            case 0:
                // Weight mode passes the length and the raw mass attribute m.
                result = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Dropdown index 0 maps to axis 1, which uses ix; any other index maps to axis 2,
                // which uses iy.
                int slendernessAxis = items[27].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }else {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                int shiftAxis = items[27].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    // Passes the raw Ix attribute with A, which propertyCalculate treats as cm²;
                    // axis 2 passes Iy instead.
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis,
                        double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis,
                        double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }

        // Clearing first makes DOText type the new result out over one second rather than tweening
        // from the previous text.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1);
    }

    /// <summary>
    /// 清空按钮点击
    /// </summary>
    public void clearBtnClicked()
    {
        // Starts fade animations on the input's label and the result label; this method itself
        // resets no values.
        items[28].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region 参数设置

    /// <summary>
    /// 单位开关状态改变
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        // Stored globally, so the choice carries into other scenes, then applied to the unit label
        // of every control.
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }

        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 小数位输入结束
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-numeric input is ignored with no alert, and the field is not restored.
        if (int.TryParse(valueStr, out decimalCount))
        {
            // Range is 0 to 10 inclusive; for example 12 fails, shows the limit alert and writes
            // the current Decimal back into the field.
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                // Recomputes so every displayed value is rounded to the new decimal count.
                propertyCalculate();

                new AlertContainer("参数设置成功" + "\n" + "显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// 设置单位
    /// </summary>
    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to LengthUnit, so the option order must match the
        // enum order.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功" + "\n" + "截面尺寸单位已切换", false);
    }

    private void settingsDropdowns2Changed(int value)
    {
        // Area is stored as a LengthUnit too; the displayed area is converted with ConvertLength2
        // and labelled with the chosen unit squared.
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    private void settingsDropdowns4Changed(int value)
    {
        // Same cast rule as above, but against MassUnit.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    #endregion

    #region 保存文件

    /// <summary>
    /// 保存文件
    /// </summary>
    public void saveFile(string fileName)
    {
        var xmlDocument = new XmlDocument();
        var date = System.DateTime.Now.ToFileTime().ToString();
        // Name is the scene key, the current file-time stamp and .xml under persistentDataPath, so
        // each save creates a new file instead of replacing an earlier one.
        var path = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        var root = xmlDocument.CreateElement("SaveFile");
        // Display name joins a fixed label with the raw h and b attributes; for example h 100 and
        // b 50 give the label followed by 100×50.
        root.SetAttribute("FileName", "冷弯槽钢" + attributrs["h"].Value + "×" + attributrs["b"].Value);
        root.SetAttribute("Type", this.currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", date);
        // NodeIndex identifies the section within its type; the root has no child elements, so no
        // section values are stored.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xmlDocument.AppendChild(root);

        //保存文件，并显示提示窗口
        xmlDocument.Save(path);

        new AlertContainer("该截面已收藏成功" + "\n" + "可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// 打开文件
    /// </summary>
    public void loadFile(string fileName)
    {
        // An empty name means no file was passed in, so nothing happens; otherwise the alert is
        // shown and SettingParas.fileName is cleared so it does not trigger again on a later scene
        // load.
        if (fileName == string.Empty)
        {
            return;
        }

        //显示提示窗口
        new AlertContainer("文件已加载成功", false);

        //初始化文件路径
        SettingParas.fileName = string.Empty;
    }

    #endregion

    #region 性质界面

    /// <summary>
    /// 加载控件
    /// </summary>
    private void loadGameItems(XmlNode node)
    {
        var nodeAttr = node.Attributes;

        // Raw attribute text is placed first; propertyCalculate overwrites items 1-3 with
        // converted values at the end of this method.
        items[1].value = nodeAttr["h"].Value;
        items[2].value = nodeAttr["b"].Value;
        items[3].value = nodeAttr["t"].Value;

        double m = double.Parse(nodeAttr["m"].Value);
        // Area comes from the mass per metre and is rounded to 3 places; for example m = 7.85
        // gives A = 10.
        A = MathTools.Round(m / 0.785, 3);

        double h = double.Parse(nodeAttr["h"].Value);
        double Ix = double.Parse(nodeAttr["Ix"].Value);
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        // h is in mm, so h / 20 is half the height in cm; for example Ix = 100 and h = 100 give Wx
        // = 20.
        Wx = 20 * Ix / h;

        double Iy = double.Parse(nodeAttr["Iy"].Value);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        double x0 = double.Parse(nodeAttr["x0"].Value);
        double b = double.Parse(nodeAttr["b"].Value);
        // x0 is in cm and b / 10 converts b from mm, so the two moduli use the distances to the
        // two edges; for example Iy = 20, x0 = 1.5 and b = 50 give Wymax ≈ 13.33 and Wymin = 20 /
        // 3.5 ≈ 5.71.
        Wymax = Iy / x0;
        Wymin = Iy / (b / 10 - x0);
        // Shifts Iy by x0 using the parallel-axis rule; with A = 10 and the numbers above, Iy1 =
        // 20 + 10 × 2.25 = 42.5.
        Iy1 = Iy + A * x0 * x0;

        items[7].setElementSpecialSize();
        items[11].setElementSpecialSize();
        items[14].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[18].setElementSpecialSize();
        items[20].setElementSpecialSize();
        items[21].setElementSpecialSize();

        // k is shown as its raw attribute text and propertyCalculate never converts it.
        items[22].value = nodeAttr["k"].Value;
        items[22].setElementSpecialSize();

        items[23].setElementSpecialSize();
        items[24].setElementSpecialSize();

        //截面特性添加
        propertyCalculate();
    }

    /// <summary>
    /// 计算属性值
    /// </summary>
    private void propertyCalculate()
    {
        // The h, b and t attributes are read as millimetres and converted to the chosen size unit.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value),
            LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value),
            LengthUnit.mm), true);
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value),
            LengthUnit.mm), true);
        // The size unit label is applied to the three dimension controls, indices 1 through 3.
        for (int i = 1; i <= 3; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        // Each call converts every value from its stored base unit, reading the attributes and
        // derived fields afresh, so repeated unit changes never compound conversions.
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // x0, e0 and the radii of gyration are single lengths, so they use the property unit with
        // no exponent.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["x0"].Value),
            LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        // Suffixes follow the power converted: ConvertLength3 for the moduli (³), ConvertLength4
        // for Ix, Iy, Iy1, It, Ww1 and Ww2 (^4), and ConvertLength6 for Iw (^6).
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value),
            LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[12].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix,
            LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx,
            LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value),
            LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy,
            LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wymax,
            LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wymin,
            LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy1,
            LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["e0"].Value),
            LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["It"].Value),
            LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[21].value = MathTools.RoundStr(UnitTools.ConvertLength6(double.Parse(attributrs["Iw"].Value),
            LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^6");

        items[23].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ww1"].Value),
            LengthUnit.cm), true);
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[24].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ww2"].Value),
            LengthUnit.cm), true);
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        // The mass attribute is converted from kg to the chosen mass unit and labelled per
        // metre.
        items[7].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value),
            MassUnit.kg), true);
        items[7].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion
}
