/*
 * Shows the section-property screen for an H-shaped section read from the XML node in
 * GameManagerHelper, with the same Start, settings and calculation flow as GameManager39 but a
 * different source for its properties. Only H, B, tw, tf and m are read. The area comes from m,
 * while Ix, Iy, ix, iy, Wx and Wy are computed from the dimensions in loadGameItems and kept in
 * fields for both display and calculateBtnClicked. propertyCalculate only converts those cm values
 * into the current units. saveFile uses the name that loadGameItems wrote into items[0].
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
/// 普通高频焊接薄壁H型钢
/// </summary>
public class GameManager41 :MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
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
    double A, Ix, Iy, ix, iy, Wx, Wy;
    //左边数据
    private XmlNode node
    {
        // Wraps the static GameManagerHelper.node; the shown section is shared state, not owned by
        // this class.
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
    /// Fetched again from node on each access and throws if node is null.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get
        {
            return node.Attributes;
        }
    }

    /// <summary>
    /// Plain accessor; saveFile writes its value as TypeStr.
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
    /// Plain accessor; saveFile writes its value as SpriteStr.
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
        Analytics.Event("普通高频焊接薄壁H型钢");
        //记录当前脚本名
        currentName = "41";

        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //加载文件数据
        //判断文件名是否为空，空则加载界面数据，否则，加载文件并记录加载状态
        loadFile(SettingParas.fileName);

        //加载游戏界面
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must follow createGameScene, because it writes items[0] and the derived fields that
        // every later handler reads.
        loadGameItems(GameManagerHelper.node);

        //用于动态切换单位之间的换算
        items[20].addListiner(dropdowns1Changed);
        // Hides the axis selector, matching the mode-0 layout set by dropdowns1Changed.
        items[21].setAvtive(false);

        //取得设置界面窗口对象列表
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //监听设置界面中的事件项
        //显示单元对象
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        //小数点位数设置对象
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner(settingsInputEnded);
        //各个单位设置对象
        popItems[2].setElement((int)SettingParas.sizeUnit);
        // The dropdown index and the unit enum are cast into each other, so their orders must
        // agree.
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
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    //下拉列表值变更
    void dropdowns1Changed(int index)
    {
        //input board2
        GameInput2 input = (GameInput2)items[22];


        // Mode order 0 weight, 1 slenderness, 2 shift matches the switch in calculateBtnClicked;
        // label2 shows the unit of the typed value.
        if (index == 0)
        {
            items[21].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[21].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[21].setAvtive(true);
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

        // Accounts without the senior flag get the purchase window instead of a result.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string str = string.Empty;
        double inputValue = 0;
        // If the input is empty or not a number, TryParse leaves inputValue at 0, so the calculation runs
        // with zero.
        double.TryParse(items[22].value, out inputValue);
        // An index outside 0 to 2 leaves str empty and only clears the label.
        switch (items[20].selectedIndex)
        {
            case 0:
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Selector index 0 means axis 1 with ix; any other index means axis 2 with iy.
                int slendernessAxis = items[21].selectedIndex + 1;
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
                int shiftAxis = items[21].selectedIndex + 1;
                if(shiftAxis == 1)
                {
                    // Shift uses the Ix or Iy computed in loadGameItems, in cm⁴, with A in cm².
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Ix, A, inputValue);
                }
                else
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Iy, A, inputValue);
                }
                break;
        }
        // Blanked first so the one-second DOText animation starts from an empty label.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1f);
    }

    //清除按钮被点击
    public void clearBtnClicked()
    {
        // Clearing relies on the LabelCtrl fade animations; no field is reset here.
        items[22].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }



    //是否打开单位开关
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;

        foreach (var obj in items)
        {
            obj.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    //小数点位数设置
    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is ignored without an alert.
        if (int.TryParse(valueStr, out decimalCount))
        {
            // Only 0 to 10 is accepted; anything else restores the previous value in the popup.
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

    //单位设置
    void settingsDropdowns1Changed(int value)
    {
        // Stores the unit and reconverts every value from its base form, so repeated switching
        // does not drift.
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

        // The 100-nanosecond tick count doubles as the Date attribute and as the distinguishing
        // part of the file name.
        string dateStr = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr+".xml";

        //ElementName要用与xml内部标识相同的别名，不然Load内容会提示异常
        XmlElement root = xmlDoc.CreateElement("SaveFile");

        // The name is whatever loadGameItems wrote to items[0], e.g. LH100×50×4×6.
        root.SetAttribute("FileName", items[0].value);

        root.SetAttribute("Type", currentName);

        root.SetAttribute("TypeStr", m_typeStr);

        root.SetAttribute("SpriteStr", m_spriteStr);

        root.SetAttribute("Date", dateStr);

        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xmlDoc.AppendChild(root);

        xmlDoc.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    //说明文件读取方法
    public void loadFile(string fileName)
    {
        // An empty name returns; otherwise the alert is shown once and the stored name is reset to
        // empty.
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
        // This local shadows the attributrs property, so dimensions here come from the node
        // parameter while propertyCalculate reads GameManagerHelper.node; both must be the same
        // node, as they are in Start.
        XmlAttributeCollection attributrs = node.Attributes;

        // Builds the display and save name from H×B×tw×tf.
        items[0].value = "LH" + attributrs["H"].Value + "×" + attributrs["B"].Value + "×" + attributrs["tw"].Value + "×" + attributrs["tf"].Value;

        double m = double.Parse(attributrs["m"].Value);

        items[10].setElementSpecialSize();
        // Area comes from the mass, not the dimensions: m / 0.785 rounded to 3 places.
        A = MathTools.Round(m / 0.785, 3);
        items[5].setElementSpecialSize();

        double h, b, d, t;
        // Dividing by 10 puts every derived property in cm, matching the LengthUnit.cm passed in
        // propertyCalculate.
        h = double.Parse(attributrs["H"].Value) / 10;
        b = double.Parse(attributrs["B"].Value) / 10;
        d = double.Parse(attributrs["tw"].Value) / 10;
        t = double.Parse(attributrs["tf"].Value) / 10;

        // Web term plus two flanges, each with its own term and the parallel-axis term
        // b·t·((h−t)/2)². For example, H=100, B=50, tw=4, tf=6 gives h=10, b=5, d=0.4 and t=0.6,
        // so Ix ≈ 22.72 + 2·(0.09 + 66.27) ≈ 155.44 cm⁴.
        Ix = d * (Math.Pow(h - 2 * t, 3)) / 12 + 2 * (b * t * t * t / 12 + b * t * (h - t) * (h - t) / 4);
        // Web term plus both flanges, where 2·t·b³/12 is written as t·b³/6; for the same section
        // Iy ≈ 0.047 + 12.5 ≈ 12.55 cm⁴.
        Iy = (h - 2 * t) * d * d * d / 12 + t * b * b * b / 6;
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        // Section moduli divide by half the depth or half the width: Wx ≈ 155.44·2/10 ≈ 31.09 cm³
        // and Wy ≈ 12.55·2/5 ≈ 5.02 cm³.
        Wx = Ix * 2 / h;
        Wy = Iy * 2 / b;
        items[13].setElementSpecialSize();
        items[14].setElementSpecialSize();

        propertyCalculate(); 
    }
    
    /// <summary>
    /// 将截面属性进行转换计算
    /// </summary>
    void propertyCalculate()
    {
        //工字钢尺寸
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["H"].Value), LengthUnit.mm), true);
        // Dimensions are read fresh from the node in mm on every call and converted to the current
        // size unit.
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["tw"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["tf"].Value), LengthUnit.mm), true);
        // Unit labels are refreshed for items 3 to 6, since the size unit may have changed.
        for (int i = 3; i <= 6; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        //截面面积
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[8].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // Derived values are only converted from the cm results of loadGameItems; a unit change
        // never recomputes them.
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix, LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");



        //理论质量
        items[10].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // Mass is shown per metre in the selected mass unit.
        items[10].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
