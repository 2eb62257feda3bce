/*
 * Runs one section-table scene from the shared XML node in GameManagerHelper.node. Start builds
 * the scene's GameItem fields and runs loadGameItems, which computes derived values (A, ix, iy,
 * Wx, Wy) once and stores them in fields. propertyCalculate redraws every displayed value from the
 * raw attributes and those fields in the current SettingParas units, and each settings handler
 * calls it again. The calculate button picks a weight, slenderness or axis-shift calculation from
 * the mode dropdown and animates the result into the bottom label. Saving writes a small XML
 * record with the scene id and node index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Algorithm;
using System.Xml;
using UnityEngine.Events;
using InterfaceClass;

public class GameManager12 : MonoBehaviour, IReturnCtrl, IHelpCtrl ,ISetCtrl ,ISaveCtrl,ICalculateCtrl,IClearCtrl{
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
    /// 当前界面节点属性
    /// </summary>
    private XmlNode node
    {
        get { return GameManagerHelper.node; }

        set { GameManagerHelper.node = value; }
    }

    /// <summary>
    /// Read from node on every access, so it always follows the current shared node. Accessing it
    /// while node is null throws a NullReferenceException.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }

    string currentName;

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
    /// Computed from the m attribute in loadGameItems. It is reused by propertyCalculate and by the
    /// axis-shift calculation.
    /// </summary>
    double A;
    /// <summary>
    /// Results of SectionCalculation.getRadiusOfInertia for Ix and Iy. The slenderness case picks
    /// one of them by axis.
    /// </summary>
    double ix, iy;
    /// <summary>
    /// Computed once from raw attributes in loadGameItems; afterwards they are only converted for
    /// display.
    /// </summary>
    double Wx, Wy;
    #endregion

    #endregion

    #region 场景逻辑函数
    // Use this for initialization
    void Start()
    {
        // 初始化工作
        Umeng.Analytics.Event("热轧槽钢");
        // Scene id, used for the XML layout path, the return target and the saved record.
        currentName = "12";
        Transform container = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = container.Find("BottomContainer/Label1").GetComponent<Text>();
        // Runs before items exist, which is fine because it only shows an alert and clears
        // SettingParas.fileName.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Needs items to be created and GameManagerHelper.node to be set. It fills fixed item
        // indices and sets the derived fields.
        loadGameItems(GameManagerHelper.node);

        items[24].addListiner(dropdowns1Changed);

        // Starts hidden, matching the state dropdowns1Changed sets for index 0.
        items[25].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each control is first given its stored SettingParas value, and only then is its handler
        // attached.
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
    /// Relabels the value input for the chosen mode. Index 0 hides the axis selector and asks for a
    /// length L in m. Index 1 shows it and asks for Lo in m. Every other index shows it and asks
    /// for a distance c in cm. These indices match the cases in calculateBtnClicked.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        GameInput2 input = items[26] as GameInput2;

        if (index == 0)
        {
            items[25].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[25].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[25].setAvtive(true);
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
        // Without the senior flag, the purchase window opens and no result is produced.
        if (!SettingParas.isSeniorAccount)
        {
            //弹出订阅提示框
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string resultStr = string.Empty;
        double inputValue = 0;
        // If the input cannot be parsed, inputValue stays 0 and the calculation runs with 0.
        double.TryParse(items[26].value, out inputValue);

        // Mode 0 is weight, 1 is slenderness and 2 is axis shift. Any other index leaves resultStr
        // empty, so the label is just cleared.
        switch (items[24].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The axis is the selector index plus one. Index 0 gives axis 1, which uses ix;
                // any other index uses iy. Example: selectedIndex 1 gives axis 2, which uses iy.
                int slendernessAxis = items[25].selectedIndex + 1;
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
                int shiftAxis = items[25].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    // Passes the raw Ix attribute, not a unit-converted value, together with A and
                    // the entered distance.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }
        // Clearing the text first makes the DOText tween type the new string in from empty over
        // one second.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1f);
    }



    /// <summary>
    /// 清空按钮响应
    /// </summary>
    public void clearBtnClicked()
    {
        // Only plays fade animations on the input's label and the result label; no stored value or
        // field is changed here.
        items[26].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// Shows or hides the unit labels on every item. Values are not recomputed, because no unit
    /// changes.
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
    /// Text that is not an integer is ignored with no alert. Values from 0 to 10 inclusive are
    /// stored and every field is redrawn. Input such as 12 or -1 is rejected, and the field is
    /// reset to the current SettingParas.Decimal.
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
        // The dropdown index is cast straight to LengthUnit, so the dropdown option order must
        // match the enum order.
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
        // The index is cast straight to MassUnit, so option order must match that enum.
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

        // DateTime.ToFileTime gives a count of 100-nanosecond ticks. It serves both as the file
        // name suffix and as the Date attribute.
        string FileTime = System.DateTime.Now.ToFileTime().ToString();

        // The name is scene id, then tick count, then .xml, so saves made at different ticks go to
        // separate files.
        string path = Application.persistentDataPath + "//" + currentName + "." + FileTime + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");

        // items[0] holds the prefixed type label written by loadGameItems.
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
        // A null name does not equal string.Empty, so it goes on to the alert.
        if (fileName == string.Empty)
        {
            return;
        }


        AlertContainer alert = new AlertContainer("文件已加载成功", false);
        // Clearing the shared name means the alert appears once; the next start returns early.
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

        // Items 3 to 8 first receive raw attribute text; propertyCalculate at the end overwrites
        // them with converted values.
        items[0].value = "〔" + attributrs["Type"].Value;
        items[3].value = attributrs["h"].Value;
        items[4].value = attributrs["b"].Value;
        items[5].value = attributrs["d"].Value;
        items[6].value = attributrs["t"].Value;
        items[7].value = attributrs["r"].Value;
        items[8].value = attributrs["r1"].Value;
        items[12].setElementSpecialSize();

        double m = double.Parse(attributrs["m"].Value);
        // Example: m = 10 gives 10 / 0.785 = 12.7388…, which rounds to 12.739.
        A = MathTools.Round(m / 0.785, 3);

        double Ix = double.Parse(attributrs["Ix"].Value);
        items[15].setElementSpecialSize();

        double Iy = double.Parse(attributrs["Iy"].Value);
        items[16].setElementSpecialSize();

        items[17].setElementSpecialSize();

        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        // Example: Ix = 100 and h = 50 give Wx = 20 * 100 / 50 = 40.
        Wx = 20 * Ix / double.Parse(attributrs["h"].Value);
        double bRaw = double.Parse(attributrs["b"].Value);
        double z0Raw = double.Parse(attributrs["Z0"].Value);
        // Example: Iy = 20, b = 60 and Z0 = 2 give 10 * 20 / (60 - 20) = 5. When b equals Z0 * 10,
        // the double division gives infinity rather than throwing.
        Wy = 10 * Iy / (bRaw - z0Raw * 10);

        // Must run after the fields above are set, because it converts them for display.
        propertyCalculate();
    }

    void propertyCalculate()
    {

        // Every value is re-read from its raw attribute and converted from its source unit (mm
        // here). Repeated unit changes therefore never compound rounding.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r1"].Value), LengthUnit.mm), true);

        // Area, inertia and modulus values use the 2nd, 4th and 3rd power converters from cm.
        // These match the ², ^4 and ³ labels set below.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy1"].Value), LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Z0"].Value), LengthUnit.cm), true);
        // Mass per metre is converted from kg and labelled below as MassUnitStr plus /m.
        items[12].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);

        // Items 3 to 8 are the section dimensions and share the size unit label.
        for (int i = 3; i <= 8; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        items[10].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[12].setUnitLbContent(UnitTools.MassUnitStr + "/m");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }
    #endregion

}
