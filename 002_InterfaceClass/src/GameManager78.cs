/*
 * Drives the calculator screen for one U-shaped steel section taken from a shared XML node. On
 * start it reads that node's attributes and derives the area A and the radii of gyration ix and
 * iy. It then fills the display items with values converted into the units chosen in the settings
 * popup. Every settings change writes the global SettingParas and reruns propertyCalculate, so the
 * shown values follow the new units or decimal count. The calculate button runs one of three
 * checks picked by a dropdown, and only for senior accounts. GameManagerHelper.node must already
 * hold the section when Start runs, because every value is read from it.
 */
using UnityEngine;
using UnityEngine.UI;
using InterfaceClass;
using System.Xml;
using Algorithm;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameManager78 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Display items built from the scene XML, with fixed indices: 0 type name, 3–9 sizes, 11 area,
    /// 13 mass per metre, 16–23 section properties, 25 mode dropdown, 26 axis dropdown, 27 the
    /// single numeric input.
    /// </summary>
    GameItem[] items;
    /// <summary>
    /// Settings popup controls: 0 show-units toggle, 1 decimal count, 2–5 the size, area, property
    /// and mass unit dropdowns.
    /// </summary>
    PopContainerItem[] popItems;
    Text resultLb;
    string currentName;
    /// <summary>
    /// Section area derived once in loadGameItems from m; it feeds both the displayed area and the
    /// moment shift in calculateBtnClicked.
    /// </summary>
    double A;
    /// <summary>
    /// Radii of gyration derived once from Ix, Iy and A; reused by the display and by the
    /// slenderness calculation.
    /// </summary>
    double ix;
    double iy;

    /// <summary>
    /// Wraps the static GameManagerHelper.node, so this screen works on whichever section node was
    /// selected before the scene loaded, and setting it changes it for every other reader.
    /// </summary>
    XmlNode node
    {
        get { return GameManagerHelper.node; }
        set { GameManagerHelper.node = value; }
    }
    /// <summary>
    /// Re-read on each access so it tracks the current node; a null node makes it throw.
    /// </summary>
    XmlAttributeCollection attributrs { get { return node.Attributes; } }

    string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }
    string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    /// <summary>
    /// Items must be created before loadGameItems writes into them, and the axis dropdown starts
    /// hidden to match mode 0, which needs no axis; each popup is seeded from SettingParas before
    /// its listener is attached.
    /// </summary>
    void Start()
    {
        Umeng.Analytics.Event("U型钢");
        currentName = "78";
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();
        // In this screen loadFile touches no items, so it can run before they are created.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);
        items[25].addListiner(dropdowns1Changed);
        items[26].setAvtive(false);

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

    #region 导航栏方法
    /// <summary>
    /// Stores this screen's id in MainManager.nodeID before switching back to the main scene.
    /// </summary>
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    /// <summary>
    /// Relabels the single input for the chosen mode: 0 is length L in m, 1 is computed length Lo
    /// in m, and any other index is shift distance c in cm; the axis dropdown is shown for every
    /// mode except 0.
    /// </summary>
    void dropdowns1Changed(int index)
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
    public void setInstructElements() { }
    #endregion
    #region 计算方法
    public void calculateBtnClicked()
    {
        // Non-senior accounts get the purchase window and no calculation runs.
        if (SettingParas.isSeniorAccount == false)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string str = string.Empty;
        double inputValue = 0;
        // Unparsable input leaves inputValue at 0 and no alert is shown, unlike the other screens.
        double.TryParse(items[27].value, out inputValue);
        // Mode comes from the same dropdown that dropdowns1Changed uses to relabel the input.
        switch (items[25].selectedIndex)
        {
            case 0:
                // Weight uses the entered length and the raw per-metre mass m from the node, with
                // no unit conversion.
                str = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Axis index 0 maps to slendernessAxis = 1 and uses ix; any other index uses iy.
                int slendernessAxis = items[26].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    str = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                // Same mapping as above: shiftAxis = 1 shifts Ix, otherwise Iy, each by distance
                // inputValue using area A.
                int shiftAxis = items[26].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else
                {
                    str = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
        }
        // Clearing first lets the DOText tween type the result from empty over one second; true
        // enables rich text in the result.
        resultLb.text = "";
        resultLb.DOText(str, 1, true);
    }
    /// <summary>
    /// Fades only the input item's labels and the result label; display items keep their values.
    /// </summary>
    public void clearBtnClicked()
    {
        items[27].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    /// <summary>
    /// Shows or hides the unit label on every item, not only the inputs.
    /// </summary>
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }
    /// <summary>
    /// Non-integer text is ignored with no alert; a value outside 0–10 is rejected and the popup
    /// reset to the stored count; a valid count reruns propertyCalculate so the displayed values
    /// are reformatted.
    /// </summary>
    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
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
                popItems[1].setElement("" + SettingParas.Decimal);
            }
        }

    }

    /// <summary>
    /// Each unit dropdown stores the enum cast of its index and recomputes from the raw node
    /// values, so repeated unit switches never build on earlier rounded values.
    /// </summary>
    void settingsDropdowns1Changed(int value)
    {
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
    #endregion
    #region 文件方法
    /// <summary>
    /// Writes a bookmark file named id.filetime.xml under persistentDataPath, where ToFileTime
    /// gives a 100-ns tick count, so saves in different ticks get distinct names. Only identifying
    /// attributes and GameManagerHelper.NodeIndex are stored, with no item values; this screen
    /// rebuilds its display from the node.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string nowDate = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + nowDate + ".xml";
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "U型钢" + items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", nowDate);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);
        doc.Save(filePath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// Reads no file: when SettingParas.fileName is set it only shows the loaded alert and clears
    /// the name, so the next scene load starts without it.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty) return;
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }
    #endregion
    /// <summary>
    /// 加载GameItems显示内容
    /// </summary>
    /// <param name="node"></param>
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;
        items[0].value = attributes["Type"].Value;

        // A = round(m / 0.785, 3); for m = 10 this gives 12.739.
        double m = double.Parse(attributes["m"].Value);
        A = MathTools.Round(m / 0.785, 3);
        double Ix = double.Parse(attributes["Ix"].Value);
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        double Iy = double.Parse(attributes["Iy"].Value);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);

        // These six items are switched to special sizing before propertyCalculate writes their
        // first values.
        items[13].setElementSpecialSize();
        items[16].setElementSpecialSize();
        items[18].setElementSpecialSize();
        items[19].setElementSpecialSize();
        items[20].setElementSpecialSize();
        items[22].setElementSpecialSize();
        propertyCalculate();
    }
    /// <summary>
    /// 根据游戏在单位转换后进行计算
    /// </summary>
    private void propertyCalculate()
    {
        //长度单位改变的计算
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["H1"].Value), LengthUnit.mm), true);
        // Node sizes are given with mm as their source unit and re-derived from the raw attribute
        // on every call, so a unit change never converts an already converted value.
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["H2"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["H3"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B1"].Value), LengthUnit.mm), true);
        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B2"].Value), LengthUnit.mm), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B3"].Value), LengthUnit.mm), true);
        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["M"].Value), LengthUnit.mm), true);
        for (int i = 3; i <= 9; i++)
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        //面积单位改变的计算
        items[11].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // A is passed with cm as its source unit, and ² is appended to the area unit name for the
        // label.
        items[11].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        //截面性质单位改变的计算
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        // ix and iy are lengths, so they go through the linear property conversion with a plain
        // unit label, unlike Ix (^4) and Wx1 (³).
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx1"].Value), LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx2"].Value), LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy"].Value), LengthUnit.cm), true);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[23].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Sx"].Value), LengthUnit.cm), true);
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        //质量单位改变的计算
        items[13].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // Mass per metre uses kg as its source unit, and the label always carries the /m suffix.
        items[13].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
