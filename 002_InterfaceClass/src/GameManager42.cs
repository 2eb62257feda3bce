/*
 * Shows the section properties of one profile whose dimensions H, B, C, tw, tf and r and tabulated
 * m, Ix and Iy are attributes of the shared GameManagerHelper.node. Start builds the scene items
 * and the settings pop-up from the Xmls/42 layout. loadGameItems then derives A, ix, iy, Wx and Wy
 * once and calls propertyCalculate to fill the display. Each settings change writes the global
 * SettingParas and calls propertyCalculate again, which re-reads the node attributes and converts
 * them to the current units. The calculate button combines the mode dropdown, the axis dropdown
 * and the length input with the derived fields, then animates the result into the bottom label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Xml;
using DG.Tweening;
using Algorithm;

public class GameManager42 : MonoBehaviour, InterfaceClass.IReturnCtrl, InterfaceClass.IHelpCtrl, InterfaceClass.ISetCtrl, InterfaceClass.ISaveCtrl, InterfaceClass.ICalculateCtrl, InterfaceClass.IClearCtrl
{
    
    /// <summary>
    /// Scene items built from the layout. By index: 0 holds the designation, 3–8 the dimensions, 10
    /// the area, 12 the mass per metre, 15–20 the moments, radii and moduli, 22 the calculation
    /// mode, 23 the axis choice and 24 the length or distance input.
    /// </summary>
    private InterfaceClass.GameItem[] items;
    /// <summary>
    /// Settings pop-up controls in this order: unit toggle, decimal count, then the size, area,
    /// property and mass unit dropdowns.
    /// </summary>
    private InterfaceClass.PopContainerItem[] popItems;

    private Text resultLb;
    private string currentName;


    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so the profile shown is whichever node
    /// was stored there before this scene started.
    /// </summary>
    private XmlNode node
    {
        get { return GameManagerHelper.node; }
        set { GameManagerHelper.node = value; }
    }

    /// <summary>
    /// Looked up from node on every access, so it follows any later change of
    /// GameManagerHelper.node.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }

    private string m_typeStr;
    /// <summary>
    /// Only read here by saveFile, which stores it as the bookmark's TypeStr attribute.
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

    private string m_spriteStr;
    /// <summary>
    /// Only read here by saveFile, which stores it as the bookmark's SpriteStr attribute.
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

    #region 截面特性

    /// <summary>
    /// Set once in loadGameItems. A, ix and iy are reused by calculateBtnClicked, while Wx and Wy
    /// are only displayed.
    /// </summary>
    private double A;//mm
    private double ix;//mm
    private double iy;
    private double Wx;//mm3
    private double Wy;

    #endregion


    private void Start()
    {
        Umeng.Analytics.Event("卷边高频焊接薄壁H型钢");
        currentName = "42";

        Transform mainContainerTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainerTransform.Find("BottomContainer/Label1").GetComponent<Text>();
        // Runs before the scene items exist, so it only alerts and clears a pending file name.
        // This means a name left in SettingParas is consumed once.
        loadFile(InterfaceClass.SettingParas.fileName);
        // The layout path is built from the screen code, giving Xmls/42.
        items = InterfaceClass.GameSceneFactory.createGameScene("Xmls/" + currentName);

        //加载数据
        loadGameItems(GameManagerHelper.node);

        //绑定输入框监听
        items[22].addListiner(dropdowns1Changed);

        //非当前坐标状态的input隐藏
       items[23].setAvtive(false);

        //设置界面
         popItems = InterfaceClass.PopContainerFactory.createPopItems("Xmls/" + currentName);

        // Each control is seeded from the shared SettingParas value before its listener is
        // attached.
        popItems[0].setElement(InterfaceClass.SettingParas.isShowUnit); popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(InterfaceClass.SettingParas.Decimal + string.Empty); popItems[1].addListiner(settingsInputEnded);
        popItems[2].setElement((int)InterfaceClass.SettingParas.sizeUnit); popItems[2].addListiner(settingsDropdowns1Changed);
        popItems[3].setElement((int)InterfaceClass.SettingParas.areaUnit); popItems[3].addListiner(settingsDropdowns2Changed);
        popItems[4].setElement((int)InterfaceClass.SettingParas.propertyUnit); popItems[4].addListiner(settingsDropdowns3Changed);
        popItems[5].setElement((int)InterfaceClass.SettingParas.massUnit); popItems[5].addListiner(settingsDropdowns4Changed);
    }

    #region 返回、计算、收藏、帮助实现

    public void returnBtnClicked()
    {
        // A static field keeps its value across the scene load, unlike fields of this component.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    //下拉菜单绑定关联 头尺寸计算
    void dropdowns1Changed(int index)
    {
        // Mode 0 (weight) needs no axis, so the axis dropdown is hidden and the input asks for a
        // length L in m. Mode 1 asks for Lo in m and any higher index for a distance c in cm, both
        // with the axis dropdown shown.
        InterfaceClass.GameInput2 input = items[24] as InterfaceClass.GameInput2;

        if (index == 0)
        {
            //长度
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
        return;
    }

    /// <summary>
    /// 动态配置指示
    /// </summary>
    public void setInstructElements()
    {
       
    }


    public void calculateBtnClicked()
    {
        // Accounts without the senior flag only get the purchase window, and no result is
        // computed.
        if (InterfaceClass.SettingParas.isSeniorAccount == false)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string result = string.Empty;
        double inputValue = 0;
        // A blank or non-numeric entry leaves inputValue at 0, and the calculation still runs with
        // it.
        double.TryParse(items[24].value, out inputValue);

        // Uses the same mode indices as dropdowns1Changed. An index outside 0–2 leaves result
        // empty, so the label is simply cleared.
        switch (items[22].selectedIndex)
        {
            case 0:
                //重量
                result = WeightCalculation.weightCalculateStr (inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                //长细比
                int slendernessAxis = items[23].selectedIndex + 1;
                // The axis dropdown index is shifted by one to compare with ExchangeDirection. The
                // first entry becomes 1, and if that equals Horizontal the x radius ix is used,
                // otherwise iy.
                if (slendernessAxis == (int)InterfaceClass.ExchangeDirection.Horizontal)
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                //惯性矩
                int shiftAxis = items[23].selectedIndex + 1;
                if (shiftAxis == (int)InterfaceClass.ExchangeDirection.Horizontal)
                {
                    // The tabulated moment is parsed from the node, while A is the derived area,
                    // so loadGameItems must have run first.
                    result =  SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(this.attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(this.attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }

        // The text is emptied first so the DOTween typing animation writes the new result from
        // blank over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1.0f);
    }

    public void clearBtnClicked()
    {
        // Clearing is left to the LabelCtrl fade animations on the input field and on the result
        // label.
        items[24].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region 加载游戏物体

    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection atts = node.Attributes;
        // Designation from the raw attribute text; for example H=200, B=100, C=20, tw=3.2, tf=4.5
        // gives CLH200×100×20×3.2×4.5.
        items[0].value = "CLH" + atts["H"].Value + "×" + atts["B"].Value + "×" + atts["C"].Value + "×" + atts["tw"].Value + "×" + atts["tf"].Value;


        //截面特性的计算
        //面积
        double m = double.Parse(atts["m"].Value);
        // Area derived from the tabulated mass per metre, rounded to 3 places; for m = 7.85 it
        // gives A = 10. propertyCalculate converts A with LengthUnit.cm as its source unit.
        A = MathTools.Round(m / 0.785, 3); //截面面积

        items[5].setElementSpecialSize();

        //惯性半径计算
        double H = double.Parse(atts["H"].Value);
        double B = double.Parse(atts["B"].Value);
        double Ix = double.Parse(atts["Ix"].Value);//mm4
        double Iy = double.Parse(atts["Iy"].Value);
        // Both radii are computed from A, so A has to be assigned above first.
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);

        // For example, Ix = 1000 and H = 200 give Wx = 20 × 1000 / 200 = 100. Wy uses Iy and the
        // width B the same way.
        Wx = 20 * Ix / H;
        Wy = 20 * Iy / B;

        items[12].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();

        //这个一定要放后面，重启程序后也一起改变单位
        propertyCalculate();
    }

    /// <summary>
    /// Rewrites every displayed value and unit label from the node attributes and the derived
    /// fields, using the current SettingParas units and decimal count. It derives nothing new, so
    /// it can be called again after any setting change.
    /// </summary>
    private void propertyCalculate()
    {
        // The six dimensions go through ConvertLength and share the section size unit label set in
        // the loop below.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["H"].Value)), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value)), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["C"].Value)), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["tw"].Value)), true);
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["tf"].Value)), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value)), true);

        for (int i = 3; i <= 8;i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);           
        }

        // Area, moments, radii and moduli pass LengthUnit.cm as their source unit. Their labels
        // append ², ^4 or ³ to the UnitTools unit strings.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[19].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr  + "³");
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        // Mass is converted from the node's m and labelled per metre.
        items[12].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value)), true);
        items[12].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion
    #region 设置面板的事件实现，功能模块分离

    private void settingsToggles1Changed(bool value)
    {
        // Stored globally so the pop-up is seeded with it the next time Start runs.
        InterfaceClass.SettingParas.isShowUnit = value;
        foreach (InterfaceClass.GameItem item in items)
        {           
            item.setUnitLbActive(value);
        }
        new InterfaceClass.AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        // A non-integer entry is ignored with no alert and the field keeps its text. An integer
        // outside 0–10 is rejected, and the field is reset to the stored count.
        int decimalCount = 0;

        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                InterfaceClass.SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new InterfaceClass.AlertContainer("参数设置成功\n显示结果为" + InterfaceClass.SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new InterfaceClass.AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + InterfaceClass.SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to LengthUnit, so the dropdown entries must follow
        // the enum order. The same holds for the other unit dropdowns below.
        InterfaceClass.SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();

        new InterfaceClass.AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }


    private void settingsDropdowns2Changed(int value)
    {
        InterfaceClass.SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();

        new InterfaceClass.AlertContainer("参数设置成功", false);

    }

    private void settingsDropdowns3Changed(int value)
    {
        InterfaceClass.SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new InterfaceClass.AlertContainer("参数设置成功", false);

    }

    private void settingsDropdowns4Changed(int value)
    {
        // Cast to MassUnit, so the mass dropdown entries must follow that enum's order.
        InterfaceClass.SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new InterfaceClass.AlertContainer("参数设置成功", false);
    }
    #endregion

    #region 收藏读取实现

    public void saveFile(string fileName)
    {
        // The bookmark holds only root attributes: the designation, screen code, type and sprite
        // strings, time stamp and GameManagerHelper.NodeIndex. The fileName argument is not used.
        XmlDocument doc = new XmlDocument();
        // ToFileTime counts 100-nanosecond ticks, so each save gets a new file name rather than
        // replacing an earlier bookmark.
        string saveDate = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + saveDate + ".xml";

        //设置根节点
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", saveDate);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);
        doc.Save(path);
        new InterfaceClass.AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);

    }

    public void loadFile(string fileName)
    {
        // An empty name means no bookmark is pending, and nothing happens. Otherwise it alerts and
        // clears SettingParas.fileName so the next Start does not report the same bookmark again.
        if (fileName == string.Empty)
        {
            return;
        }

        new InterfaceClass.AlertContainer("文件已加载成功", false);
        InterfaceClass.SettingParas.fileName = string.Empty;	//把存档恢复为空文件
    }
    #endregion
}
