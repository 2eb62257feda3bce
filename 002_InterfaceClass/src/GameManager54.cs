/*
 * Shows the properties of one steel section read from the shared XML node in GameManagerHelper,
 * runs a chosen calculation on it, and can save the section as a favourite file. Start builds the
 * UI rows and the settings pop-up from the "Xmls/54" layout. It then calls loadGameItems, which
 * derives A, ix, iy, Wx and Wy from the node once, and propertyCalculate, which writes every
 * displayed value. calculateBtnClicked reuses those cached fields. Each settings handler writes
 * its choice into the static SettingParas and redraws through propertyCalculate. Rows are reached
 * only by array index, so the code depends on the order the factories return them in.
 */
using System;
using System.Xml;
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager54 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IClearCtrl
{
    /// <summary>
    /// Rows built in Start. By index: 1–2 are the a and s sizes, 4 is area, 6 is mass, 9–10 hold I,
    /// 11–12 the radii, 13–14 W, 16 the calculation-type dropdown, 17 the axis dropdown and 18 the
    /// numeric input.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// Settings controls. 0 is the unit-label toggle, 1 the decimal-count input, and 2–5 the size,
    /// area, property and mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;
    /// <summary>
    /// Result text under BottomContainer; calculateBtnClicked animates text into it and
    /// clearBtnClicked fades it.
    /// </summary>
    private Text resultLb;
    /// <summary>
    /// Set to "54" in Start. It picks the layout path, prefixes saved file names, is written as the
    /// save's Type and is handed to MainManager.nodeID on return.
    /// </summary>
    private string currentName;

    //收藏栏图片与文本
    private string m_typeStr;
    /// <summary>
    /// Set from outside through typeStr and spriteStr; saveFile copies both into the save
    /// unchanged.
    /// </summary>
    private string m_spriteStr;

    //截面
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    /// <summary>
    /// Re-read on every access. Indexing a missing attribute name returns null, and the .Value that
    /// follows then throws.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    //冷拔方钢管独有属性
    private double A, ix, iy, Wx, Wy; //计算属性

    //属性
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

    //初始化
    private void Start()
    {
        //统计点击界面次数
        Umeng.Analytics.Event("冷拔方形钢管");

        currentName = "54";

        //获取计算结果栏
        Transform canvas = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = canvas.Find("BottomContainer/Label1").GetComponent<Text>();

        //加载文件
        loadFile(SettingParas.fileName);

        //加载游戏场景
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must come after createGameScene, because loadGameItems calls setElementSpecialSize and
        // propertyCalculate on items.
        loadGameItems(GameManagerHelper.node);
        items[16].addListiner(dropdowns1Changed); //修改输入栏
        // The axis selector starts hidden, matching what dropdowns1Changed does for index 0.
        items[17].setAvtive(false);

        //加载弹出栏
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each pop-up control is first filled with the current SettingParas value, then wired to
        // the handler that changes it.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement("" + SettingParas.Decimal);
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

    //返回按钮点击事件
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    //修改输入栏
    private void dropdowns1Changed(int index)
    {
        // "as" yields null if row 18 is not a GameInput2, and the label writes below would then
        // throw.
        var input = items[18] as GameInput2;
        // Index 0 (weight) hides the axis dropdown; 1 and every other index show it. For example,
        // index 2 relabels the input to c in cm.
        switch (index)
        {
            case 0: //理论线重量计算
                items[17].setAvtive(false);
                input.label1.text = "长度";
                input.titleLb.text = "L";
                input.label2.text = "m";
                break;
            case 1: //长细比计算
                items[17].setAvtive(true);
                input.label1.text = "计算长度";
                input.titleLb.text = "Lo";
                input.label2.text = "m";
                break;
            default: //平移轴惯性矩计算
                items[17].setAvtive(true);
                input.label1.text = "平移距离";
                input.titleLb.text = "c";
                input.label2.text = "cm";
                break;
        }
    }

    //截面图片点击事件
    public void setInstructElements()
    {
    }

    //计算按钮点击事件
    public void calculateBtnClicked()
    {
        //非高级用户
        if (!SettingParas.isSeniorAccount)
        {
            // Accounts without isSeniorAccount get the purchase window and no result.
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string str = string.Empty;
        double inputValue = 0;
        // A non-numeric entry leaves inputValue at 0 and the calculation still runs with zero.
        Double.TryParse(items[18].value, out inputValue); //输入框参数

        // There is no default branch, so an index outside 0–2 leaves str empty and the result
        // label ends up blank.
        switch (items[16].selectedIndex) //选择计算方式
        {
            case 0: //理论线重量
                // Weight takes the typed length and the node's m attribute.
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;

            case 1: //长细比
                // Axis dropdown index 0 becomes axis 1 and uses ix; any other index becomes axis 2
                // and uses iy. loadGameItems sets both to the same radius.
                int slendernessAxis = items[17].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;

            case 2: //平移轴惯性矩
                int shiftAxis = items[17].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis,
                    double.Parse(attributrs["I"].Value), A, inputValue);
                }
                else
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis,
                    double.Parse(attributrs["I"].Value), A, inputValue);
                }
                break;
        }

        // Emptying the label first makes DOText type the result in from blank over one second,
        // rather than starting from the previous text.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1.0f, true, ScrambleMode.None);
    }

    //清除按钮点击事件
    public void clearBtnClicked()
    {
        // Clearing is done only through LabelCtrl's fade calls on the input row and the result
        // label; no field here is reset.
        items[18].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    //设参数置框更新事件
    private void settingsToggles1Changed(bool value)
    {
        // Stores the choice globally, then shows or hides the unit label on every row, not only
        // the property rows.
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is dropped silently, with no alert and no reset of the
        // field.
        if (Int32.TryParse(valueStr, out decimalCount))
        {
            // Accepts 0 to 10 inclusive. For example, "12" raises the error alert and writes the
            // stored count back into the field.
            if (decimalCount>=0 && decimalCount<=10)
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate(); //重新计算刷新数值                
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement("" + SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to LengthUnit, so the dropdown order must follow the
        // enum order. propertyCalculate then redraws using the stored units.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    private void settingsDropdowns2Changed(int value)
    {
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
        // Same pattern with MassUnit; the mass row is redrawn along with every other value.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //存储文件
    public void saveFile(string fileName)
    {
        XmlDocument xml = new XmlDocument();
        // The ToFileTime tick count is used both as the file-name suffix and as the Date
        // attribute, so each save writes a new file.
        string dateTime = DateTime.Now.ToFileTime().ToString();
        // For example, ticks T give "<persistentDataPath>//54.T.xml".
        string path = Application.persistentDataPath + "//" + currentName + "." + dateTime + ".xml";

        XmlElement root = xml.CreateElement("SaveFile");
        // Joins the a and s attributes, so a = 60 and s = 4 give 方钢管60×4.
        root.SetAttribute("FileName", "方钢管" + attributrs["a"].Value + "×" + attributrs["s"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateTime);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());

        xml.AppendChild(root);
        // If Save throws, the success alert below is never shown.
        xml.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    //加载文件
    public void loadFile(string fileName)
    {
        // An empty name means nothing to load. Otherwise the code shows an alert and clears
        // SettingParas.fileName, so the next Start sees an empty name.
        if (fileName == string.Empty) { return; }
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    //加载游戏UI
    private void loadGameItems(XmlNode node)
    {        
        // Runs once from Start. The derived values are cached in fields, and unit changes later
        // only reformat them.
        var attributes = node.Attributes;

        //计算属性
        double m = double.Parse(attributes["m"].Value);
        // A comes from m: m = 7.85 gives 7.85 / 0.785 = 10, rounded to 3 decimals.
        A = MathTools.Round(m / 0.785, 3);
        items[6].setElementSpecialSize();

        double a = double.Parse(attributes["a"].Value);
        double I = double.Parse(attributes["I"].Value);
        // The node has one I, so ix equals iy and Wx equals Wy. For example, I = 30 and a = 60
        // give W = 20 × 30 / 60 = 10.
        ix = iy = SectionCalculation.getRadiusOfInertia(I, A);
        Wx = Wy = 20 * I / a;
        items[9].setElementSpecialSize();
        items[10].setElementSpecialSize();

        propertyCalculate(); //初始化界面数值
    }

    //刷新界面数值
    private void propertyCalculate()
    {
        // Every value is re-read from the node or the cached fields and converted afresh, so this
        // can run after any setting change. The unit argument is mm for a and s, cm for the
        // derived values and kg for m.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["s"].Value), LengthUnit.mm), true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        // ConvertLength2, 3 and 4 serve area, W and I, matching the ², ³ and ^4 suffixes added to
        // their unit labels.
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[4].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        items[6].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["I"].Value), LengthUnit.cm), true);
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["I"].Value), LengthUnit.cm), true);
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        // The radii go through ConvertLengthIntoPropertyUnit and carry the plain property unit
        // label.
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }
}
