/*
 * Shows a section-property screen for one profile whose dimensions and tabulated properties come
 * from the XML node held in GameManagerHelper. Start builds the UI items from the "Xmls/39" layout
 * and calls loadGameItems. loadGameItems derives the area and the radii of gyration once, then
 * calls propertyCalculate to convert every stored value into the user's current units. Each
 * settings change writes SettingParas and reruns propertyCalculate. calculateBtnClicked combines
 * A, ix, iy and the raw attributes with the typed input to get a weight, slenderness or
 * shifted-inertia result, and saveFile writes a small XML bookmark that records which node was
 * shown.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using InterfaceClass;
using Algorithm;
using Umeng;


/// <summary>
/// 冷弯不等边角钢
/// </summary>
public class GameManager39 :MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    //游戏界面
    private GameItem[] items;
    //设置界面
    private PopContainerItem[] popItems;
    //显示计算结果的文本框
    private Text resultLb;
    //当前游戏脚本名称
    string currentName;

    //截面类型
    private string m_typeStr;
    //图片名称
    private string m_spriteStr;

    //回转半径
    double A, ix0, ix, iy0, iy;
    //左边数据
    private XmlNode node
    {
        // Reads and writes the static GameManagerHelper.node, so the section shown here is shared
        // state that is set outside this class.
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
    /// Fetched again from node on every access; if node is null, any attribute read throws a
    /// NullReferenceException.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get
        {
            return node.Attributes;
        }
    }

    /// <summary>
    /// Plain accessor over m_typeStr; whatever was assigned here is copied into the TypeStr
    /// attribute by saveFile.
    /// </summary>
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
    /// Plain accessor over m_spriteStr; saveFile writes its value as the SpriteStr attribute.
    /// </summary>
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
    // Use this for initialization
    void Start()
    {
        Analytics.Event("冷弯不等边角钢");
        //记录当前脚本名
        currentName = "39";

        // GameObject.Find returns null when Canvas/MainContainer is missing, and the .transform
        // access then throws, so the scene must contain that path.
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //加载文件数据
        //判断文件名是否为空，空则加载界面数据，否则，加载文件并记录加载状态
        loadFile(SettingParas.fileName);

        //加载游戏界面
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must run after items is built, because it fills items and sets A, ix0, iy0, ix and iy,
        // which propertyCalculate and calculateBtnClicked read later.
        loadGameItems(GameManagerHelper.node);

        //用于动态切换单位之间的换算
        items[27].addListiner(dropdowns1Changed);
        // Hides the axis selector, matching the layout that dropdowns1Changed applies for mode 0,
        // which needs no axis.
        items[28].setAvtive(false);

        //取得设置界面窗口对象列表
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //监听设置界面中的事件项
        //显示单元对象
        popItems[0].setElement(SettingParas.isShowUnit);
        // Each popup item is seeded with the current SettingParas value before its handler is
        // attached.
        popItems[0].addListiner(settingsToggles1Changed);
        //小数点位数设置对象
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner(settingsInputEnded);
        //各个单位设置对象
        popItems[2].setElement((int)SettingParas.sizeUnit);
        // The dropdown index is cast straight to and from the unit enum, so the option order in
        // the layout must match the enum order.
        popItems[2].addListiner(settingsDropdowns1Changed);
        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[3].addListiner(settingsDropdowns2Changed);
        popItems[4].setElement((int)SettingParas.propertyUnit);
        popItems[4].addListiner(settingsDropdowns3Changed);
        popItems[5].setElement((int)SettingParas.massUnit);
        popItems[5].addListiner(settingsDropdowns4Changed);

    }
    //返回按钮被点击
    public void returnBtnClicked()
    {
        // Stores this screen's id in MainManager.nodeID before the scene switch.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    //下拉列表值变更
    void dropdowns1Changed(int index)
    {
        //input board2
        GameInput2 input = (GameInput2)items[29];


        // Index 0 is weight, 1 is slenderness and 2 is axis shift, the same order
        // calculateBtnClicked switches on; the unit shown in label2 (m or cm) is the unit the
        // typed value is used in.
        if (index == 0)
        {
            items[28].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            // Slenderness and shift both depend on an axis, so the selector in items[28] is shown
            // for them.
            items[28].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[28].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    //指示词传值
    public void setInstructElements()
    {

    }

    //计算按钮被点击
    public void calculateBtnClicked()
    {

        // Accounts without the senior flag get the purchase window and no calculation at all.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string str = string.Empty;
        double inputValue = 0;
        // If the input is empty or not a number, TryParse leaves inputValue at 0, so the calculation runs
        // with zero instead of failing.
        double.TryParse(items[29].value, out inputValue);
        // Any index other than 0 to 2 leaves str empty, so the result label is simply cleared.
        switch (items[27].selectedIndex)
        {
            case 0:
                // Weight uses the tabulated mass per metre m together with the typed length.
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Selector index 0 becomes axis 1, which uses ix; any other index becomes axis 2,
                // which uses iy.
                int slendernessAxis = items[28].selectedIndex + 1;
                if(slendernessAxis == 1)
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                int shiftAxis = items[28].selectedIndex + 1;
                if(shiftAxis == 1)
                {
                    // Uses the tabulated Ix or Iy read straight from the node, not a converted
                    // display value, together with the A computed in loadGameItems.
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }
        // Emptied first so DOText types the new result in over one second from a blank label
        // rather than from the previous text.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1f);
    }

    //清除按钮被点击
    public void clearBtnClicked()
    {
        // Clearing is handed to the LabelCtrl fade animations on the input box and the result
        // label; no field of this class is reset here.
        items[29].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }



    //是否打开单位开关
    void settingsToggles1Changed(bool value)
    {
        // Persists the flag, then shows or hides the unit label on every item to match it.
        SettingParas.isShowUnit = value;

        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    //小数点位数设置
    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is ignored silently, with no alert and no reset of the popup.
        if (int.TryParse(valueStr, out decimalCount))
        {
            // Accepted range is 0 to 10 inclusive; for example, 11 shows the error alert and puts
            // the previous SettingParas.Decimal back into the popup.
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                // Redraws all values so the new decimal count takes effect immediately.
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

    //单位设置
    void settingsDropdowns1Changed(int value)
    {
        // Each unit handler stores the enum and reruns propertyCalculate, which converts again
        // from the stored base values, so switching units back and forth does not accumulate
        // rounding.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    void settingsDropdowns4Changed(int value)
    {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 文件保存方法
    /// </summary>
    /// <param name="fileName">文件名</param>  
    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // ToFileTime gives the current time as a count of 100-nanosecond intervals; it serves as
        // the Date attribute and makes each save's path distinct, as in 39.<ticks>.xml.
        string dateStr = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr+".xml";

        //ElementName要用与xml内部标识相同的别名，不然Load内容会提示异常
        XmlElement root = xmlDoc.CreateElement("SaveFile");

        // The display name is built from the node's B, b and d values joined by ×.
        root.SetAttribute("FileName", "冷弯不等角" + attributrs["B"].Value + "×" + attributrs["b"].Value + "×" + attributrs["d"].Value);

        root.SetAttribute("Type", currentName);

        root.SetAttribute("TypeStr", m_typeStr);

        root.SetAttribute("SpriteStr", m_spriteStr);

        root.SetAttribute("Date", dateStr);

        // GameManagerHelper.NodeIndex is the only link back to the section data; no computed
        // property values are written.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xmlDoc.AppendChild(root);

        xmlDoc.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    //说明文件读取方法
    public void loadFile(string fileName)
    {
        // An empty name returns at once. Any other name shows the alert and then resets
        // SettingParas.fileName to empty, so the alert appears only on the first Start after a
        // name was set.
        if (fileName == string.Empty)
        {
            return;
        }

        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    //加载游戏界面数据
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        // A is m divided by 0.785 and rounded to 3 decimals; for example, m = 3.925 gives A =
        // 5.000. propertyCalculate treats A as cm².
        double m = double.Parse(attributes["m"].Value);
        A = MathTools.Round(m / 0.785, 3);
        double Ix0 = double.Parse(attributes["Ix0"].Value);
        // Each radius of gyration comes from its stored moment of inertia and A; it is computed
        // once here and only unit-converted afterwards.
        ix0 = SectionCalculation.getRadiusOfInertia(Ix0, A);
        double Iy0 = double.Parse(attributes["Iy0"].Value);
        iy0 = SectionCalculation.getRadiusOfInertia(Iy0, A);
        double Ix = double.Parse(attributes["Ix"].Value);
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        double Iy = double.Parse(attributes["Iy"].Value);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);

        items[7].setElementSpecialSize();
        items[12].setElementSpecialSize();
        items[14].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();
        items[18].setElementSpecialSize();
        items[19].setElementSpecialSize();
        items[20].setElementSpecialSize();
        items[22].setElementSpecialSize();
        items[24].setElementSpecialSize();
        // tga is copied as raw text with no conversion or rounding, so propertyCalculate never
        // refreshes it.
        items[25].value = attributes["tga"].Value;

        propertyCalculate();
    }
    
    /// <summary>
    /// 将截面属性进行转换计算
    /// </summary>
    void propertyCalculate()
    {
        //不等边角钢尺寸
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm), true);
        // Attributes are read fresh on every call in their base units: sizes in mm, area and
        // section properties in cm, mass in kg. ConvertLength2, ConvertLength3 and ConvertLength4
        // are paired with the ², ³ and ^4 unit labels.
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        for (int i = 1; i <= 3; i++)
        {
            // Unit labels are rewritten as well, since the selected size unit may have changed.
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        //截面面积
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //重心距离
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["y0"].Value), LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        // Centroid distances are plain lengths but are shown in the property unit, not the size
        // unit.
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["x0"].Value), LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //x1-x1轴
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix0"].Value), LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        // ix0 and iy0 were derived in loadGameItems; only conversion and rounding happen here.
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix0, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx1"].Value), LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx2"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        //y1-y1轴
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy0"].Value), LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy0, LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy1"].Value), LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy2"].Value), LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        //x-x轴
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //y-y轴
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[23].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //扭惯性矩
        items[24].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["It"].Value), LengthUnit.cm), true);
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        //理论质量
        items[7].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // Mass is shown per metre in the chosen mass unit.
        items[7].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
