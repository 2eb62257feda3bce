/*
 * Backs the screen for the section loaded from "Xmls/59". Start builds items and settings popups.
 * loadGameItems then derives the area A from m and the radius ix from Ix, and propertyCalculate
 * formats a, b, h, s, A, m, Ix, ix, Wx1 and Wx2 into items. Every attribute read goes through the
 * static GameManagerHelper.node, which must be set before Start. Settings handlers store choices
 * in SettingParas and redraw values; calculateBtnClicked reads the mode from items[16], the axis
 * from items[17] and the input from items[18].
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Algorithm;
using DG.Tweening;

/// <summary>
/// Implements the page callbacks through the listed interfaces. items and popItems are used by
/// position, so the indices below must match the XML layout.
/// </summary>
public class GameManager59 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Indices used: 1 to 4 for dimensions, 6 for area, 8 for mass, 11 to 14 for inertia values, 16
    /// for the mode dropdown, 17 for the axis selector and 18 for the input.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// Popup entries in order: unit toggle, decimal count, then size, area, property and mass unit
    /// dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;

    private Text resultLb;
    private string currentName;
    private string m_typeStr;
    private string m_spriteStr;
    /// <summary>
    /// Filled in loadGameItems from m; used for display and for the shifted-inertia result.
    /// </summary>
    private double A;   //截面面积
    /// <summary>
    /// Radius about x from Ix and A, computed once in loadGameItems and used by the slenderness
    /// case.
    /// </summary>
    private double ix;  //回转半径

    #region XML节点属性
    /// <summary>
    /// XML工具
    /// </summary>
    XmlNode node
    {
        // Backed by static GameManagerHelper state, not by this instance.
        get {
            return GameManagerHelper.node;
        }
        set {
            GameManagerHelper.node = value;
        }
    }

    /// <summary>
    /// 属性集合
    /// </summary>
    XmlAttributeCollection attributrs
    {
        get {
            // Throws NullReferenceException if node is null.
            return node.Attributes;
        }
    }
 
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

    #endregion

    void Start ()
    {
        // Records an analytics event for this section before the UI is built.
        Umeng.Analytics.Event("冷拔直角梯形钢管");
        currentName = "59";
        Transform MainTr = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = MainTr.Find("BottomContainer/Label1").GetComponent<Text>();

        // Shows the loaded-file alert only when SettingParas.fileName is non-empty, then clears
        // it.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" +currentName);
        // Must come after createGameScene, since it writes into items and sets A and ix.
        loadGameItems(GameManagerHelper.node);

        items[16].addListiner(dropdowns1Changed);
        // Hidden at start, which matches the length mode (index 0) in dropdowns1Changed.
        items[17].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" +currentName);
        // Each popup shows the current SettingParas value before its listener is attached; the
        // unit enums are passed as ints.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);

        popItems[1].setElement(SettingParas.Decimal + "");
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
 
    public void returnBtnClicked()
    {
        // Records currentName in MainManager.nodeID before MainScene replaces this scene.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 下拉框选择详情
    /// </summary>
    /// <param name="index"></param>
    void dropdowns1Changed(int index)
    {
        // Relabels the input at items[18]: index 0 is length L in m with no axis selector, 1 is
        // effective length Lo in m, and any other index is shift distance c in cm. The selector at
        // items[17] is shown for indices 1 and up.
        GameInput2 input = items[18] as GameInput2;
        if (index == 0)   //长度
        {
            items[17].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)   //长细比
        {
            items[17].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else  //对轴移动惯性矩
        {
            items[17].setAvtive(true);

            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    /// <summary>
    /// 设置指示
    /// </summary>
    public void setInstructElements()
   {

   }

    /// <summary>
    /// 计算验算按钮点击后执行事件
    /// </summary>
    public void calculateBtnClicked()
    {
        // Accounts without the senior flag get the purchase window and no result.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string result = string.Empty;
        double inputValue = 0;
        // An empty or non-numeric input leaves inputValue at 0.
        double.TryParse(items[18].value, out inputValue);
        // Mode 0 is weight from the length and m, 1 is slenderness ratio, 2 is shifted inertia;
        // any other index leaves the result empty.
        switch (items[16].selectedIndex)
        {
            case 0:
                result = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The selector index plus one gives the axis number, so the first option passes 1.
                int slendernessAxis = items[17].selectedIndex + 1;
                if (slendernessAxis == 1) 
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                else
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                 break;
             case 2:
                // Always passes axis 1 and Ix, whatever items[17] shows, with A in cm² and the
                // input distance.
                result = SectionCalculation.momentOfInertiaMoveCalculateStr(1, double.Parse(attributrs["Ix"].Value),
                        A,          //单位cm²
                        inputValue);
                break;
        }
        
        // Emptying the label first lets the one-second DOText tween type the result from blank.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1.0f);
    }

    /// <summary>
    /// 清空按钮点击后执行事件
    /// </summary>
    public void clearBtnClicked()
    {
        // Fades the input label and the result label through their LabelCtrl components.
        items[18].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    } 


    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // Applies the unit-label visibility to every item and stores it in SettingParas.
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }     
        new AlertContainer("参数设置成功",false);
    }

    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer does nothing. Values outside 0 to 10, such as -1, show an
        // error alert and restore the previous count in the popup.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                // Rebuilds the displayed values after the decimal setting changes.
                propertyCalculate();
                new AlertContainer("参数设置成功" + "\n" + "显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement("" + SettingParas.Decimal);
            }
        }
    }

    //截面尺寸单位
    void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast directly to LengthUnit, so the option order must follow the
        // enum values.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功" + "\n" + "截面尺寸单位已切换", false);
    }

    //截面面积单位
    void settingsDropdowns2Changed(int value)
    {
        // Stored as a LengthUnit; its label is shown with ² appended.
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //截面特性值单位
    void settingsDropdowns3Changed(int value)
    {
        // A LengthUnit whose label gets ^4 for Ix, ³ for Wx1 and Wx2, and no suffix for ix.
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //质量单位
    void settingsDropdowns4Changed(int value)
    {
        // The option order must follow the MassUnit values.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }


    //保存文件
    public void saveFile(string fileName)
    {
        XmlDocument xml = new XmlDocument();

        // The current file time names the save, such as 59.<ticks>.xml under persistentDataPath,
        // and is also stored as Date.
        string FileNameTimeStr = System.DateTime.Now.ToFileTime().ToString();  //文件名
        string fileAllName = Application.persistentDataPath + "//" + currentName + "." + FileNameTimeStr + ".xml";

        //创建节点
        XmlElement root = xml.CreateElement("SaveFile");
        // Display name joins a, b, h and s with ×.
        root.SetAttribute("FileName", "直角梯形管" + attributrs["a"].Value + "×" + attributrs["b"].Value + "×" 
            + attributrs["h"].Value + "×" + attributrs["s"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", FileNameTimeStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xml.AppendChild(root);

        // The file holds only the root element and its attributes.
        xml.Save(fileAllName);
        new AlertContainer("该截面已收藏成功"+ "\n" +"可在收藏栏中快速进入该截面",false);
    }


    //加载文件
    public void loadFile(string fileName)
    {
        // Nothing is pending when the name is empty. Otherwise the name is cleared after the
        // alert, so later loads show nothing.
        if (fileName == string.Empty)
            return;
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }


    #region 截面规格及截面特性
    /// <summary>
    /// 加载界面显示
    /// </summary>
    /// <param name="node"></param>
    void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;
        // Area in cm² is the mass per metre m divided by 0.785 and rounded to three places; for
        // example, m = 7.85 gives A = 10.
        double m = double.Parse(attributes["m"].Value);
        A = MathTools.Round(m / 0.785, 3);   //cm²

        items[8].setElementSpecialSize();

        double Ix = double.Parse(attributes["Ix"].Value);
        // Needs A first; ix must exist before propertyCalculate and any slenderness calculation.
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        items[11].setElementSpecialSize();

        propertyCalculate();
    }

    void propertyCalculate()
    {
        // The dimensions a, b, h and s are taken as mm and converted to the size unit. A missing
        // attribute makes the lookup null and throws.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["s"].Value), LengthUnit.mm), true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);

 
        // A is passed in cm; the label appends ² to the area unit.
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[6].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //质量的单位转换
        items[8].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[8].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        //惯性矩转换
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr); 

        // Wx1 and Wx2 are taken in cm and shown with ³ after the property unit.
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx1"].Value), LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx2"].Value), LengthUnit.cm), true);

        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

    }

    #endregion
}
