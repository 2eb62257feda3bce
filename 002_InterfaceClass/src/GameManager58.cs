/*
 * Drives one steel-section screen. Start builds the UI items and settings popups from the
 * "Xmls/58" layout. It then reads the section attributes (b, s, m, I, Wx, Wy) from the XML node
 * held by GameManagerHelper. loadGameItems derives the area A and the radius i once, and
 * propertyCalculate formats every displayed value; each settings handler writes to SettingParas
 * and re-runs propertyCalculate. calculateBtnClicked reads the mode dropdown at items[14], the
 * axis selector at items[15] and the input at items[16] to build a weight, slenderness or
 * shifted-inertia result. The shared node must be set before Start, because every attribute read
 * goes through it.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Algorithm;
using DG.Tweening;

/// <summary>
/// Takes the page callbacks (return, help, settings, save, calculate, clear) through the listed
/// interfaces. The items and popItems arrays are used by position, so these indices must match the
/// layout loaded from the XML.
/// </summary>
public class GameManager58 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Indices used here: 1, 2, 4, 6 and 9 to 12 for section values, 14 for the mode dropdown, 15
    /// for the axis selector and 16 for the length or distance input.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// Settings popup entries in order: unit-label toggle, decimal count, then size, area, property
    /// and mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;

    private Text resultLb;
    private string currentName;
    private string m_typeStr;
    private string m_spriteStr;
    /// <summary>
    /// Set in loadGameItems from the mass per metre; read by propertyCalculate and by the
    /// shifted-inertia calculation.
    /// </summary>
    private double A;   //截面面积
    private double i;  //回转半径

    #region XML节点属性
    /// <summary>
    /// XML工具
    /// </summary>
    XmlNode node
    {
        // Reads and writes the static GameManagerHelper.node, so the node is shared through that
        // helper rather than held by this instance.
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
            // If node has not been set, this dereference throws NullReferenceException.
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
        // Logs an analytics event for this section type before any UI is built.
        Umeng.Analytics.Event("冷拔六角形钢管");
        currentName = "58";
        Transform MainTr = GameObject.Find("Canvas/MainContainer").transform;
        // resultLb is the label that calculateBtnClicked animates and clearBtnClicked fades.
        resultLb = MainTr.Find("BottomContainer/Label1").GetComponent<Text>();

        // Runs before the scene is built; it only shows an alert, and clears
        // SettingParas.fileName, when a file name is pending.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" +currentName);
        // Must follow createGameScene, because loadGameItems writes to items and fills in A and i,
        // which later handlers read.
        loadGameItems(GameManagerHelper.node);

        items[14].addListiner(dropdowns1Changed);
        // The axis selector starts hidden, which matches the index 0 (length) layout in
        // dropdowns1Changed.
        items[15].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" +currentName);
        // Each popup is seeded with the current SettingParas value before its listener is
        // attached; the unit enums are passed as their int values.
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
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 下拉框选择详情
    /// </summary>
    /// <param name="index"></param>
    void dropdowns1Changed(int index)
    {
        // Relabels the input at items[16] for the chosen mode and shows the axis selector only for
        // slenderness and shifted inertia. Index 0 gives length L in m, 1 gives effective length
        // Lo in m, and any other index gives shift distance c in cm.
        GameInput2 input = items[16] as GameInput2;
        if (index == 0)   //长度
        {
            items[15].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)   //长细比
        {
            items[15].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else  //对轴移动惯性矩
        {
            items[15].setAvtive(true);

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
        // Without the senior-account flag, the purchase window opens and no calculation runs.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string result = string.Empty;
        double inputValue = 0;
        // If the input is empty or not a number, TryParse leaves inputValue at 0 and the
        // calculation still runs.
        double.TryParse(items[16].value, out inputValue);
        // Modes: 0 is weight from the length and the mass per metre m, 1 is slenderness ratio, 2
        // is inertia moved to a parallel axis. Any other index leaves result empty.
        switch (items[14].selectedIndex)
        {
            case 0:
                result = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The axis number is the selector index plus one, so the first option passes 1 and
                // the second passes 2.
                int slendernessAxis = items[15].selectedIndex + 1;
                if (slendernessAxis == 1) 
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, i);
                else
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, i);
                 break;
             case 2:
                int shiftAxis = items[15].selectedIndex + 1;   //传递对外x轴还是y轴
                if (shiftAxis == 1)
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["I"].Value),
                            A,          //单位cm²
                            inputValue);
                else
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["I"].Value),
                            A,          //单位cm²
                            inputValue);  
                break;
        }
        
        // Clearing the label first makes the DOTween text tween write the new result over one
        // second, starting from an empty label.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1.0f);
    }

    /// <summary>
    /// 清空按钮点击后执行事件
    /// </summary>
    public void clearBtnClicked()
    {
        // Fades the input's label and the result label through their LabelCtrl components.
        items[16].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    } 


    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // Shows or hides the unit label on every scene item and keeps the choice in SettingParas.
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }     
        new AlertContainer("参数设置成功",false);
    }

    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is ignored with no alert. An integer outside 0 to 10, such as 12,
        // raises an error alert and puts the stored decimal count back into the popup.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                // Re-runs propertyCalculate so the displayed values are rebuilt after the change.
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
        // The dropdown index is cast straight to the enum, so the option order must match the
        // LengthUnit values.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功" + "\n" + "截面尺寸单位已切换", false);
    }

    //截面面积单位
    void settingsDropdowns2Changed(int value)
    {
        // The area unit is stored as a LengthUnit; propertyCalculate appends ² to its label.
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //截面特性值单位
    void settingsDropdowns3Changed(int value)
    {
        // The property unit is also a LengthUnit. Its label gets ^4 for I, ³ for Wx and Wy, and no
        // suffix for i.
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //质量单位
    void settingsDropdowns4Changed(int value)
    {
        // The option order must match the MassUnit values.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }


    //保存文件
    public void saveFile(string fileName)
    {
        XmlDocument xml = new XmlDocument();

        // The file time of the current moment gives each save its own name, such as 58.<ticks>.xml
        // under persistentDataPath; the same string is stored as Date.
        string FileNameTimeStr = System.DateTime.Now.ToFileTime().ToString();  //文件名
        string fileAllName = Application.persistentDataPath + "//" + currentName + "." + FileNameTimeStr + ".xml";

        //创建节点
        XmlElement root = xml.CreateElement("SaveFile");
        // Display name built from the b and s attributes joined by ×; NodeIndex is copied from
        // GameManagerHelper.
        root.SetAttribute("FileName", "六角管" + attributrs["b"].Value  + "×" + attributrs["s"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", FileNameTimeStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xml.AppendChild(root);

        // Only the root element, with these attributes, is written to the file.
        xml.Save(fileAllName);
        new AlertContainer("该截面已收藏成功"+ "\n" +"可在收藏栏中快速进入该截面",false);
    }


    //加载文件
    public void loadFile(string fileName)
    {
        // An empty name means nothing is pending and no alert is shown. Otherwise the name is
        // cleared, so the alert appears only once.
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
        // m is the mass per metre in kg. The area in cm² is m / 0.785 rounded to three places; for
        // example, m = 3.14 gives A = 4.
        double m = double.Parse(attributes["m"].Value);
        A = MathTools.Round(m / 0.785, 3);   //cm²
        items[6].setElementSpecialSize();

        double I = double.Parse(attributes["I"].Value);
        i = SectionCalculation.getRadiusOfInertia(I, A);
        items[9].setElementSpecialSize();
        propertyCalculate();
    }

    void propertyCalculate()
    {
        // Stored values are converted from their source units (mm for b and s; cm for A, I, i, Wx
        // and Wy; kg for m) and rounded to text. A missing attribute makes attributrs[...] null
        // and throws.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["s"].Value), LengthUnit.mm), true);
        
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
 
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[4].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //质量的单位转换
        items[6].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // The mass label is per metre, matching m as mass per unit length.
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        //惯性矩转换
        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["I"].Value), LengthUnit.cm), true);
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(i, LengthUnit.cm), true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr); 

        items[11].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx"].Value), LengthUnit.cm), true);
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy"].Value), LengthUnit.cm), true);

        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

    }

    #endregion
}
