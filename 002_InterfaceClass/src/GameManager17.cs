/*
 * Builds the property sheet for one T-section entry from the shared XML node in
 * GameManagerHelper.node, and runs weight, slenderness and shifted-inertia calculations on it.
 * Start creates the UI items from the "Xmls/17" layout and copies the node's attributes into them.
 * It also derives area, radii of gyration and section moduli, using the centroid distance Cx for
 * Wx. propertyCalculate converts every shown value into the current SettingParas units and runs
 * again after each settings change. The calculate button reads the mode dropdown, axis dropdown
 * and value box, then animates the result into the bottom label.
 */
using UnityEngine.SceneManagement;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using DG.Tweening;
using Algorithm;

/// <summary>
/// UI items are reached by fixed indexes, so the "Xmls/17" layout must keep its order: 24 is the
/// mode dropdown, 25 the axis dropdown, 26 the value box, 3 to 20 the property rows, and 22 the
/// HBeam text.
/// </summary>
public class GameManager17 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /********************************************************************************/
    /****************************Custom Variables ***********************************/
    private GameItem[] items;
    /// <summary>
    /// Settings panel entries: 0 is the unit toggle, 1 the decimal count, and 2 to 5 the size,
    /// area, property and mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;

    //save
    private string currentName;
    /// <summary>
    /// Written only through the public typeStr and spriteStr properties, and read only by saveFile.
    /// </summary>
    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Looked up in Start; calculateBtnClicked and clearBtnClicked both use it.
    /// </summary>
    private Text resultLb;

    //XmlData
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    /// <summary>
    /// Reads GameManagerHelper.node again on every access, so later redraws follow whatever node
    /// that shared static holds.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }
    //计算用变量
    private double A;
    /// <summary>
    /// Set once by loadGameItems and stored unconverted; propertyCalculate converts them for
    /// display.
    /// </summary>
    private double ix;
    private double iy;
    private double Wx;
    private double Wy;
    /********************* public Vars ******************/
    public string typeStr
    {
        set { m_typeStr = value; }
        get { return m_typeStr; }
    }
    public string spriteStr
    {
        set { m_spriteStr = value; }
        get { return m_spriteStr; }
    }
    /*****************************Functions**************************/
    private void Start()
    {
        Umeng.Analytics.Event("部分热轧T型钢");
        // Picks the layout "Xmls/17", is saved as Type, and is returned through
        // MainManager.nodeID.
        currentName = "17";

        //Tool
        Transform MainContainer = GameObject.Find("Canvas/MainContainer").transform;
        // The path must match the scene hierarchy under Canvas/MainContainer.
        resultLb = MainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        //**** GameItem
        //load file
        loadFile(SettingParas.fileName);
        //create gameItems
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        //给各项赋值
        loadGameItems(GameManagerHelper.node);
        //添加。。。。。
        items[24].addListiner(this.dropdowns1Changed);
        // Comes after createGameScene and loadGameItems, because items must exist first. The axis
        // dropdown starts hidden, matching mode 0 in dropdowns1Changed.
        items[25].setAvtive(false);
        //**** PopItem
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Each entry is first set from SettingParas and then given its handler; the handlers write
        // back into that shared settings store.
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
    //返回
    public void returnBtnClicked()
    {
        // Hands this section's number to the main scene before switching.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    //dropdown ValueChanged
    private void dropdowns1Changed(int index)
    {
        // Index 0 sets the captions to "长度", L and m; index 1 to "计算长度", Lo and m; any other index
        // to "平移距离", c and cm.
        GameInput2 input = items[26] as GameInput2;

        if (index == 0)
        {
            // Weight mode needs no axis; modes 1 and 2 show the axis dropdown because
            // calculateBtnClicked reads its index.
            items[25].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else
        {
            items[25].setAvtive(true);

            if (index == 1)
            {
                input.label1.text = "计算长度";
                input.titleLb.text = "Lo";
                input.label2.text = "m";
            }
            else
            {
                input.label1.text = "平移距离";
                input.titleLb.text = "c";
                input.label2.text = "cm";
            }
        }
    }


    //提示界面
    public void setInstructElements()
    {

    }
    //calculate
    public void calculateBtnClicked()
    {
        // Without isSeniorAccount, the purchase window opens from the GameManager object's
        // PurchaseManager and nothing is calculated.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;//the final result
        double inputValue = 0;
        // If the text does not parse, inputValue stays 0.
        double.TryParse(items[26].value, out inputValue);

        // Mode 0 uses the length and m. Mode 1 uses the length with ix or iy. Mode 2 uses the
        // distance with the node's Ix or Iy and the derived A. Any other index leaves resultStr
        // empty, so the label is left blank.
        switch (items[24].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The dropdown index plus one gives the axis: 1 selects x, and every other
                // selection selects y.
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
                    // Ix is parsed from the node each time; A is the rounded area stored at load.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }

        //calculate                 
        resultLb.text = string.Empty;
        // The label is emptied so DOText types the result in over one second.
        resultLb.DOText(resultStr, 1);
    }
    //清空输入区
    public void clearBtnClicked()
    {
        // Fades the value box's label and the result label.
        items[26].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    //*******************设置********************
    private void settingsToggles1Changed(bool value)
    {

        // This only toggles unit label visibility on all items; no values change, so nothing is
        // recomputed.
        SettingParas.isShowUnit = value;
        //refive data from popcontainer
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Non-integer text is silently ignored. Values from 0 to 10 are stored and the rows are
        // redrawn. For example, "-1" fails the range check, shows the limit message, and the field
        // is restored to the stored SettingParas.Decimal.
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
                popItems[1].setElement(string.Empty + SettingParas.Decimal);//recovry
            }
        }
    }
    private void settingsDropdowns1Changed(int value)
    {
        // The index is cast directly to LengthUnit, so the dropdown options must follow the enum
        // order.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }
    private void settingsDropdowns2Changed(int value)
    {
        // Area unit change; only the A row's value and label depend on it.
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    private void settingsDropdowns3Changed(int value)
    {
        // The property unit drives the Ix, Iy, ix, iy, Wx, Wy and Cx rows.
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    private void settingsDropdowns4Changed(int value)
    {
        // The index is cast to MassUnit; it affects the mass row.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //***********save,load file*********************
    //save to file
    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // The current time in 100-nanosecond ticks both names the file, as "17.<ticks>.xml" under
        // persistentDataPath, and is stored as Date.
        string dateStr = DateTime.Now.ToFileTime().ToString();
        string dataPath = Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile");//根节点
        // The saved attributes are items[0] (the node's Type), the section number, the two public
        // strings and GameManagerHelper.NodeIndex.
        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + string.Empty);
        xmlDoc.AppendChild(root);
        //保存
        xmlDoc.Save(dataPath);
        //info
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }



    //load file
    public void loadFile(string fileName)
    {
        // With an empty name nothing happens. Otherwise the alert shows and SettingParas.fileName
        // is cleared, so a later Start skips it.
        if (fileName == string.Empty)
        {
            return;
        }
        //load over
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    //*****************Game******************//
    //load gameItmes
    private void loadGameItems(XmlNode node)
    {
        // Uses the node passed from Start, which is GameManagerHelper.node, the same node the
        // attributrs property reads afterwards.
        XmlAttributeCollection attributrs = node.Attributes;

        // Raw text first; propertyCalculate later overwrites rows 3 to 7 with converted values.
        items[0].value = attributrs["Type"].Value;
        items[3].value = attributrs["H"].Value;
        items[4].value = attributrs["B"].Value;
        items[5].value = attributrs["t1"].Value;
        items[6].value = attributrs["t2"].Value;
        items[7].value = attributrs["r"].Value;

        // For example, m = 31.1 gives A = 31.1 / 0.785 rounded to 3 places, which is 39.618.
        double m = double.Parse(attributrs["m"].Value);
        //面积
        A = MathTools.Round(m / 0.785, 3);

        items[11].setElementSpecialSize();
        //r1不需

        double Cx = double.Parse(attributrs["Cx"].Value);
        double Ix = double.Parse(attributrs["Ix"].Value);
        double Iy = double.Parse(attributrs["Iy"].Value);
        double H = double.Parse(attributrs["H"].Value);
        double B = double.Parse(attributrs["B"].Value);
        // Radii come from getRadiusOfInertia with each inertia and the rounded A.
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        // Wx divides Ix by H/10 minus Cx; for example, H = 100, Cx = 2.5 and Ix = 150 give 150 /
        // (10 − 2.5) = 20. Wy is 20·Iy/B; for example, Iy = 100 and B = 100 give 20.
        Wx = Ix / (H / 10 - Cx);
        Wy = 20 * Iy / B;
        items[14].setElementSpecialSize();
        items[15].setElementSpecialSize();

        //HBeam
        items[22].value = attributrs["HBeam"].Value;

        // Must run last because it reads A, ix, iy, Wx and Wy. It never rewrites items[22], so the
        // HBeam row keeps the raw attribute text.
        propertyCalculate();
    }
    //根据Unit计算结果
    private void propertyCalculate()
    {
        //H
        items[3].value = MathTools.RoundStr(UnitTools.
            ConvertLength(double.Parse(attributrs["H"].Value), LengthUnit.mm));
        //B
        items[4].value = MathTools.RoundStr(UnitTools.
            ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm));
        //t1
        items[5].value = MathTools.RoundStr(UnitTools.
            ConvertLength(double.Parse(attributrs["t1"].Value), LengthUnit.mm));
        //t2
        items[6].value = MathTools.RoundStr(UnitTools.
            ConvertLength(double.Parse(attributrs["t2"].Value), LengthUnit.mm));
        //r
        items[7].value = MathTools.RoundStr(UnitTools.
            ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm));
        //设置尺寸单位
        for (int i = 3; i < 8; i++)
        {
            // Rows 3 to 7 (H, B, t1, t2, r) share the size unit label. Their values are passed
            // with LengthUnit.mm; the rows below are passed with LengthUnit.cm, and mass with
            // MassUnit.kg.
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }

        //A
        items[9].value = MathTools.RoundStr(UnitTools.
            ConvertLength2(A, LengthUnit.cm));
        // The area label uses the area unit with a superscript two.
        items[9].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        //Ix
        items[14].value = MathTools.RoundStr(UnitTools.
            ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm));
        //Iy
        items[15].value = MathTools.RoundStr(UnitTools.
            ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm));
        //设置Ix,Iy单位
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        // The inertia rows use the property unit, with "^4" written as plain text.
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        //ix
        items[16].value = MathTools.RoundStr(UnitTools.
            ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm));
        //iy
        items[17].value = MathTools.RoundStr(UnitTools.
            ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm));
        //ix,iy单位
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        // Radii use the plain property unit.
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //Wx
        items[18].value = MathTools.RoundStr(UnitTools.
            ConvertLength3(Wx, LengthUnit.cm));
        //Wy
        items[19].value = MathTools.RoundStr(UnitTools.
            ConvertLength3(Wy, LengthUnit.cm));
        //设置Wx,Wy单位
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        // Moduli use the cubed property unit.
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");


        //Cx
        items[20].value = MathTools.RoundStr(UnitTools.
            ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Cx"].Value), LengthUnit.cm));
        // Cx is parsed from the node again and converted like the radii, so it shares their plain
        // property unit label.
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        //m
        items[11].value = MathTools.RoundStr(UnitTools.
            ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg));
        //设置
        items[11].setUnitLbContent(UnitTools.MassUnitStr + "/m");

    }

}
