/*
 * Shows the section properties of one section type ("35") read from an XML node that is shared
 * through GameManagerHelper.node. Start builds the UI items and the settings pop-up items from the
 * "Xmls/35" layout. It then calls loadGameItems, which works out the area and the radii of inertia
 * into fields, and then propertyCalculate, which writes every value in the current display units.
 * Each settings handler updates SettingParas and calls propertyCalculate again. The calculate
 * button uses the dropdown at item 33 to choose the weight, slenderness or axis-shift formula. The
 * node must be set before Start runs, because loadGameItems reads it straight away.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class GameManager35:MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl,ICalculateCtrl,IClearCtrl
{
    /// <summary>
    /// 记录截面属性数据
    /// </summary>
    GameItem[] items;
    /// <summary>
    /// 存放各种弹窗元素的数组
    /// </summary>
    PopContainerItem[] popItems;


    /// <summary>
    /// 记录节点
    /// </summary>
    private XmlNode node
    {
        // Reads and writes the static GameManagerHelper.node, so this node is shared with any
        // other code that uses GameManagerHelper; assigning it here changes it for all of them.
        set{ GameManagerHelper.node = value; }
        get{ return GameManagerHelper.node; }
    }
    private XmlAttributeCollection attributrs
    {
        // Fetched from the shared node on each access, so every attribute read reflects whatever
        // node is current at that moment.
        get { return node.Attributes; }
    }
    /// <summary>
    /// 结果显示的文本
    /// </summary>
    Text resultLb;

    /// <summary>
    /// 截面种类名称
    /// </summary>
    string currentName;

    /// <summary>
    /// 用于存档时记录字符串的变量
    /// </summary>
    private string m_typeStr;
    /// <summary>
    /// Written into the save file's TypeStr attribute by saveFile; spriteStr below goes into
    /// SpriteStr in the same way.
    /// </summary>
    public string typeStr{
        get{ return m_typeStr; }
        set{ m_typeStr = value; }
    }
    /// <summary>
    /// 用于存档时记录字符串的变量
    /// </summary>
    private string m_spriteStr;
    public string spriteStr{
        get{ return m_spriteStr; }
        set{ m_spriteStr = value; }
    }

    /// <summary>
    /// Set once in loadGameItems, then read by propertyCalculate and calculateBtnClicked;
    /// propertyCalculate passes them to the unit converters as cm-based values.
    /// </summary>
    double A, ix1, Wx1, iy1, ix, iy;

    void Start()
    {
        //统计数据
        Umeng.Analytics.Event("冷弯卷边Z形钢");

        // This one value picks the layout and pop-up XML path, prefixes saved file names, and is
        // stored in MainManager.nodeID on return.
        currentName = "35";
      
        // 结果文本的界面位置
        resultLb = GameObject.Find("Canvas/MainContainer").transform.Find("BottomContainer/Label1")
            .GetComponent<Text>();
        // loadFile only shows an alert and clears SettingParas.fileName, so a pending file name is
        // used once and then dropped.
        loadFile(SettingParas.fileName);


        //创建
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        // Must run after items exist because it writes into them, and it fills A, ix, iy, ix1, iy1
        // and Wx1 before propertyCalculate uses them.
        loadGameItems(GameManagerHelper.node);

        //刷新,切断
        items[33].addListiner(dropdowns1Changed);
        // Hidden at first to match dropdown index 0 (weight), which has no axis choice.
        items[34].setAvtive(false);

        // Pop-up items 0–5 are each loaded from the current SettingParas value and then wired to
        // their own settings handler.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
       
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

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    public void returnBtnClicked()
    {
        // Stores this section's name in MainManager.nodeID before MainScene is loaded.
        MainManager.nodeID = currentName;

        SceneManager.LoadScene("MainScene");
    }

    //刷新,切断
    void dropdowns1Changed(int index)
    {
        // This assumes the item at index 35 is a GameInput2. Any other type makes input null and the
        // label writes throw.
        GameInput2 input = items[35] as GameInput2;
        // Index 0 is length L in m with no axis selector; index 1 is effective length Lo in m; any
        // other index is shift distance c in cm. The axis selector is shown for both of the last
        // two.
        if (index == 0)
        {
            items[34].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[34].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[34].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    public void setInstructElements()
    {
        
    }

    /// <summary>
    /// 计算按钮被点击
    /// </summary>
    public void calculateBtnClicked()
    {
        // Accounts that are not senior get the purchase window, and no calculation runs.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string infoStr = string.Empty;
        double inputValue = 0;
        // If the input does not parse, inputValue stays 0 and the calculation still runs with 0.
        double.TryParse(items[35].value, out inputValue);

        switch (items[33].selectedIndex)
        {
            //重量计算
            case 0:
                // Weight uses the raw m attribute from the node, not a unit-converted value.
                infoStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            //长细比计算
            case 1:
                // Axis selector index 0 gives axis 1, which uses ix; any other index gives axis 2,
                // which uses iy.
                int slendernessAxis = items[34].selectedIndex + 1;
                if (slendernessAxis == 1) {
                    infoStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                } else {
                    infoStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }

                break;
            //移轴
            case 2:
                int shiftAxis = items[34].selectedIndex + 1;
                if (shiftAxis == 1) {
                    // Uses the raw Ix or Iy attribute, the derived area A and the entered distance
                    // as the shift amount.
                    infoStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else {
                    infoStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                
                break;
        }
        //计算结果
        resultLb.text = string.Empty;
        // DOTween types infoStr into the emptied label over one second; the true argument turns on
        // rich-text handling.
        resultLb.DOText(infoStr, 1f,true);
    }

    /// <summary>
    /// 清除按钮被点击
    /// </summary>
    public void clearBtnClicked()
    {
        // Only plays fade animations on the input's label and the result label; no stored value is
        // reset here.
        items[35].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }


    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // Every GameItem gets the new unit-label visibility, not only the ones that show numbers.
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is silently ignored. An integer outside 0–10, for example
        // 12, shows an alert and resets the pop-up to the previous decimal count.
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
                new AlertContainer("小数位限制在0~10",true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to the enum, so the order of the dropdown options
        // must match the enum order. The same holds for the other three unit handlers.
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
    /// 保存点击方法回调
    /// </summary>
    /// <param name="fileName"></param>
    public void saveFile(string fileName)
    {
        XmlDocument xmlDocument = new XmlDocument();

        // The file time makes the name distinct for each save, giving a path such as
        // <persistentDataPath>//35.<filetime>.xml.
        string dateStr = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";

        XmlElement root = xmlDocument.CreateElement("SaveFile");

        // The display name comes from the h and b attributes; for example, h=100 and b=50 give the
        // fixed prefix followed by "100×50".
        root.SetAttribute("FileName", "冷弯卷Z" + attributrs["h"].Value + "×" + attributrs["b"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex + "");

        xmlDocument.AppendChild(root);

        // XmlDocument.Save replaces any existing file at the path; the file holds only the root
        // element and its attributes.
        xmlDocument.Save(path);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    public void loadFile(string fileName)
    {
        // An empty name means there is nothing to load, so no alert is shown.
        if (fileName == string.Empty)
            return;

        new AlertContainer("文件已加载成功", false);

        SettingParas.fileName = string.Empty;

    }



    void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection xac = node.Attributes;
        // These raw strings are overwritten with converted values when propertyCalculate runs at
        // the end of this method.
        items[1].value = xac["h"].Value;
        items[2].value = xac["b"].Value;
        items[3].value = xac["a"].Value;
        items[4].value = xac["t"].Value;

        double m = double.Parse(xac["m"].Value);
        // Area is derived from mass per metre: m=7.85 gives 7.85/0.785 = 10, rounded to 3
        // decimals, so A = 10.
        A = MathTools.Round(m / 0.785, 3);
        //计算各种参数
        double h = double.Parse(xac["h"].Value);

        double Ix = double.Parse(xac["Ix"].Value);
        // Each radius of inertia is computed by SectionCalculation from its moment of inertia and
        // the area A.
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);

        double Ix1 = double.Parse(xac["Ix1"].Value);
        ix1 = SectionCalculation.getRadiusOfInertia(Ix1, A);
        // For example, Ix1=100 and h=200 give Wx1 = 20*100/200 = 10.
        Wx1 = 20*Ix1/h;

        double Iy1 = double.Parse(xac["Iy1"].Value);
        iy1 = SectionCalculation.getRadiusOfInertia(Iy1, A);

        double Iy = double.Parse(xac["Iy"].Value);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);

        items[8].setElementSpecialSize();

        // Angle (item 11) and k (item 29) are written once as raw strings; propertyCalculate never
        // rewrites them, so unit and decimal settings don't change them.
        items[11].value = xac["Angle"].Value;
        items[12].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();

        items[18].setElementSpecialSize();
        items[19].setElementSpecialSize();

        items[22].setElementSpecialSize();
        items[26].setElementSpecialSize();
        items[27].setElementSpecialSize();
        items[28].setElementSpecialSize();

        items[29].value = xac["k"].Value;
        items[29].setElementSpecialSize();
        items[30].setElementSpecialSize();
        items[31].setElementSpecialSize();
	
        propertyCalculate();
    }



    private void propertyCalculate()
    {
        // Dimensions are stored in mm and converted to the chosen section-size unit on every call,
        // so a settings change re-renders them.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(Double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(Double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(Double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(Double.Parse(attributrs["t"].Value), LengthUnit.mm), true);

        for (int i = 1; i <= 4; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }


        // The unit suffix matches the converter's power: ConvertLength2 adds ², ConvertLength3
        // adds ³, ConvertLength4 adds ^4 and ConvertLength6 adds ^6.
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[6].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // Attribute-based values are re-parsed from the node on each call, while radii and Wx1
        // come from the fields set in loadGameItems.
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Ix1"].Value), LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix1, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx1, LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Iy1"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy1, LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);


        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(Double.Parse(attributrs["Wy1"].Value), LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(Double.Parse(attributrs["Wx11"].Value), LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[21].value = MathTools.RoundStr(UnitTools.ConvertLength3(Double.Parse(attributrs["Wx2"].Value), LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[23].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[24].value = MathTools.RoundStr(UnitTools.ConvertLength3(Double.Parse(attributrs["Wy11"].Value), LengthUnit.cm), true);
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[25].value = MathTools.RoundStr(UnitTools.ConvertLength3(Double.Parse(attributrs["Wy2"].Value), LengthUnit.cm), true);
        items[25].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        items[26].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Ix1y1"].Value), LengthUnit.cm), true);
        items[26].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[27].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["It"].Value), LengthUnit.cm), true);
        items[27].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");


        items[28].value = MathTools.RoundStr(UnitTools.ConvertLength6(Double.Parse(attributrs["Iw"].Value), LengthUnit.cm), true);
        items[28].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^6");

        items[30].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Ww1"].Value), LengthUnit.cm), true);
        items[30].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[31].value = MathTools.RoundStr(UnitTools.ConvertLength4(Double.Parse(attributrs["Ww2"].Value), LengthUnit.cm), true);
        items[31].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        // Mass is read in kg and shown per metre in the chosen mass unit.
        items[8].value = MathTools.RoundStr(UnitTools.ConvertMass(Double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[8].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
