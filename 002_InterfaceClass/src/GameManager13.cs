/*
 * Runs one section-table scene from the shared XML node in GameManagerHelper.node. Start builds
 * the GameItem fields and runs loadGameItems, which computes derived values (A, Ix1, ix, ix0, iy0,
 * Wx, Wx0, Wy0) once. propertyCalculate redraws all displayed values from the raw attributes and
 * those fields in the current SettingParas units, and every settings handler reruns it. The
 * calculate button chooses a weight, slenderness or axis-shift calculation from the mode dropdown
 * and types the result into the bottom label. Saving writes an XML record with the scene id and
 * node index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Algorithm;
using System.Xml;
using UnityEngine.Events;
using InterfaceClass;

public class GameManager13 : MonoBehaviour, IReturnCtrl, IHelpCtrl ,ISetCtrl ,ISaveCtrl,ICalculateCtrl,IClearCtrl{

    #region 字段变量
    /// <summary>
    /// 当前界面所有的输入输出框
    /// </summary>
    GameItem[] items;
    /// <summary>
    /// 当前界面设置面板中的混合控件
    /// </summary>
    PopContainerItem[] popItems;

    /// <summary>
    /// 重要计算结果标签
    /// </summary>
    Text resultLb;
    /// <summary>
    /// Scene id, used for the XML layout path, the return target and the saved record.
    /// </summary>
    string currentName;
    /// <summary>
    /// 当前界面节点属性
    /// </summary>
    private XmlNode node
    {
        // Forwards to the static GameManagerHelper.node, which must be set before Start runs.
        get  {return GameManagerHelper.node;
        }

        set  {GameManagerHelper.node = value;
        }
    }

    private XmlAttributeCollection attributrs
    {
        // Read from node on each access, so it always follows the current shared node. It throws
        // if node is null.
        get {return node.Attributes; }
    }

    /// <summary>
    /// 右上角指示符号的文字
    /// </summary>
    private string m_typeStr;

    /// <summary>
    /// 右上角指示符号的文字
    /// </summary>
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    /// <summary>
    /// 右上角指示符号的图片
    /// </summary>
    private string m_spriteStr;

    /// <summary>
    /// 右上角指示符号的图片
    /// </summary>
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    #region 设置属性
    /// <summary>
    /// Computed from m in loadGameItems and reused for display and for the axis-shift case.
    /// </summary>
    double A;
    /// <summary>
    /// Ix shifted by A * Z0² in loadGameItems.
    /// </summary>
    double Ix1;
    /// <summary>
    /// Results of getRadiusOfInertia for Ix, Ix0 and Iy0. ix0 is only displayed; the calculations
    /// use ix and iy0.
    /// </summary>
    double ix, ix0, iy0;
    /// <summary>
    /// Computed once in loadGameItems from raw attributes and later converted only for display.
    /// </summary>
    double Wx, Wx0, Wy0;
    #endregion

    #endregion

    #region 场景逻辑函数
    // Use this for initialization
    void Start()
    {
        //入口函数
        Umeng.Analytics.Event("热轧等边角钢");
        currentName = "13";
        Transform container = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = container.Find("BottomContainer/Label1").GetComponent<Text>();
        // Runs before items exist; it only shows an alert and clears the shared file name.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Needs items created and GameManagerHelper.node set. It fills fixed indices and computes
        // the derived fields.
        loadGameItems(GameManagerHelper.node);

        items[25].addListiner(dropdowns1Changed);

        // Starts hidden, matching the state dropdowns1Changed sets for index 0.
        items[26].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each control is given its stored SettingParas value before its handler is attached.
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
    #endregion

    #region 游戏界面交互函数

    /// <summary>
    /// 返回按钮点击事件响应
    /// </summary>
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");

    }

    /// <summary>
    /// Relabels items[27] for the mode. Index 0 hides the axis selector and asks for L in m. Index
    /// 1 shows it and asks for Lo in m. Any other index shows it and asks for c in cm. These
    /// indices match the cases in calculateBtnClicked.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[27] as GameInput2;

        if (index == 0)
        {
            items[26].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[26].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[26].setAvtive(true);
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
        // Without the senior flag, only the purchase window opens.
        if (!SettingParas.isSeniorAccount)
        {
            //弹出订阅提示框
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string resultStr = string.Empty;
        double inputValue = 0;
        // If the input cannot be parsed, inputValue stays 0 and the calculation runs with 0.
        double.TryParse(items[27].value, out inputValue);

        // Mode 0 is weight, 1 is slenderness and 2 is axis shift. Any other index leaves resultStr
        // empty and just clears the label.
        switch (items[25].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Selector index 0 gives axis 1, which uses ix. Any other index uses iy0, not ix0.
                // Example: index 1 gives axis 2, which uses iy0.
                int slendernessAxis = items[26].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy0);
                }
                break;
            case 2:
                int shiftAxis = items[26].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    // Passes the raw Ix attribute, not its converted display value, with A and the
                    // entered distance.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    // The second axis shifts the raw Iy0 attribute.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy0"].Value), A, inputValue);
                }
                break;
        }
        // Emptying the text first lets DOText type the result in from empty over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1f);
    }



    /// <summary>
    /// 清空按钮响应
    /// </summary>
    public void clearBtnClicked()
    {
        // Only fades the input's label and the result label; nothing stored is reset.
        items[27].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// Toggles unit labels on all items without recomputing values, since no unit changes.
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }

        AlertContainer alert = new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Non-integer text is ignored silently. A value from 0 to 10 inclusive is stored and every
    /// field is redrawn. Out-of-range input such as 11 is rejected, and the field is restored to
    /// the current SettingParas.Decimal.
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
                AlertContainer alert = new AlertContainer("参数设置成功" + "\n" + "显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
              AlertContainer alert = new AlertContainer("小数位限制在0~10", true);
              popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }               
        }        
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The index is cast straight to LengthUnit, so the dropdown option order must follow the
        // enum order.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        AlertContainer alert = new AlertContainer("参数设置成功" + "\n" + "截面尺寸单位已切换", false);
    }

    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        AlertContainer alert = new AlertContainer("参数设置成功", false);
    }
    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        AlertContainer alert = new AlertContainer("参数设置成功", false);
    }
    private void settingsDropdowns4Changed(int value)
    {
        // The index is cast straight to MassUnit, so the option order must match that enum.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        AlertContainer alert = new AlertContainer("参数设置成功", false);
    }

    #endregion

    #region 公用数据处理函数
    /// <summary>
    /// 保存文件接口实现
    /// </summary>
    /// <param name="fileName"></param>
    public void saveFile(string fileName)
    {

        XmlDocument doc = new XmlDocument();

        // DateTime.ToFileTime gives 100-nanosecond ticks, used for both the file name and the Date
        // attribute.
        string FileTime = System.DateTime.Now.ToFileTime().ToString();

        // Saves made at different ticks produce separate files under the persistent data path.
        string path = Application.persistentDataPath + "//" + currentName + "." + FileTime + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");

        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", FileTime);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());

        doc.AppendChild(root);

        doc.Save(path);

        AlertContainer alert = new AlertContainer("该截面已收藏成功" + "\n" + "可在收藏栏中快速进入该截面", false);
    }
    /// <summary>
    /// 加载文件接口实现
    /// </summary>
    /// <param name="fileName"></param>
    public void loadFile(string fileName)
    {
        // A null name does not equal string.Empty and goes on to the alert.
        if (fileName == string.Empty)
        {
            return;
        }


        AlertContainer alert = new AlertContainer("文件已加载成功", false);
        // Clearing the shared name makes the alert show once; later starts return early.
        SettingParas.fileName = string.Empty;
    }

    /// <summary>
    /// 通过Node节点提取属性值 并赋值给 游戏items 其他基本信息计算
    /// </summary>
    /// <param name="node"></param>
    void loadGameItems(XmlNode node)
    {
        // This local shadows the attributrs property and reads the node passed in.
        XmlAttributeCollection attributrs = node.Attributes;

        // b, d and r are first written as raw text, then overwritten by propertyCalculate. S at
        // items[8] is not rewritten there and keeps its raw attribute text.
        items[0].value = "∠" + attributrs["Type"].Value;
        items[3].value = attributrs["b"].Value;
        items[4].value = attributrs["d"].Value;
        items[5].value = attributrs["r"].Value;
        items[8].value = attributrs["S"].Value;
        items[8].setElementSpecialSize();

        double m = double.Parse(attributrs["m"].Value);
        // Example: m = 10 gives 10 / 0.785 = 12.7388…, rounded to 12.739.
        A = MathTools.Round(m / 0.785, 3);
        items[10].setElementSpecialSize();

        double z0Raw = double.Parse(attributrs["Z0"].Value);
        double Ix = double.Parse(attributrs["Ix"].Value);
        // Example: Ix = 10, A = 5 and Z0 = 2 give Ix1 = 10 + 5 * 2 * 2 = 30.
        Ix1 = Ix + A * z0Raw * z0Raw;

        double Ix0 = double.Parse(attributrs["Ix0"].Value);
        double Iy0 = double.Parse(attributrs["Iy0"].Value);
        items[13].setElementSpecialSize();
        items[14].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();

        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        ix0 = SectionCalculation.getRadiusOfInertia(Ix0, A);
        iy0 = SectionCalculation.getRadiusOfInertia(Iy0, A);
        double b = double.Parse(attributrs["b"].Value);
        // Example: b = 50 and Z0 = 1.5 give a denominator of 5 - 1.5 = 3.5, so Ix = 10 gives Wx ≈
        // 2.857.
        Wx = Ix / (b / 10 - z0Raw);
        // Example: b = 50 gives 0.707 * 50 / 10 = 3.535, so Ix0 = 10 gives Wx0 ≈ 2.829.
        Wx0 = Ix0 / (0.707 * b / 10);
        // When Z0 is 0, the double division gives infinity (or NaN if Iy0 is also 0) rather than
        // throwing.
        Wy0 = Iy0 / (1.4142 * z0Raw);

        // Must follow the field assignments above, since it converts them for display.
        propertyCalculate();
    }

    void propertyCalculate()
    {

        // Each value is reconverted from its raw attribute, source unit mm, so repeated unit
        // changes never compound rounding.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);
        // Area goes into items[7], converted from cm with the square-power converter to match its
        // ² label.
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix1, LengthUnit.cm), true);
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix0"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy0"].Value), LengthUnit.cm), true);



        // Radii and Z0 are converted as plain lengths into the property unit, from cm.
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix0, LengthUnit.cm), true);
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy0, LengthUnit.cm), true);



        // Section moduli use the cube-power converter from cm, matching their ³ labels.
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx0, LengthUnit.cm), true);
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy0, LengthUnit.cm), true);
        items[23].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Z0"].Value), LengthUnit.cm), true);



        // Mass per metre is converted from kg and labelled below with MassUnitStr plus /m.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);

        // The loop covers 3 to 7, so items[7] first gets the size unit. The area label set next
        // must stay after the loop so that it replaces it.
        for (int i = 3; i <= 7; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        items[7].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[10].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }


    #endregion
}
