/*
 * Drives one section-property scene. On Start it reads the selected XML node held in
 * GameManagerHelper.node, fills the scene's GameItem widgets with that node's dimensions and
 * derived values, and wires the settings popup to SettingParas. loadGameItems computes A, ix1,
 * Wx1, iy1, ix and iy once and keeps them in fields that both propertyCalculate and
 * calculateBtnClicked read. propertyCalculate converts the raw attributes into the current units
 * each time it runs, so every unit or decimal setting calls it again. calculateBtnClicked chooses
 * a weight, slenderness or axis-shift calculation from the dropdown at items[33] and types the
 * result into the bottom label.
 */
using System.Xml;
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using InterfaceClass;
using Algorithm;
using DG.Tweening;

public class GameManager36 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl {
    #region Variables
    /// <summary>
    /// The widgets come from the layout at "Xmls/36", and the code reaches them by fixed position.
    /// Index 33 is the calculation-type dropdown, 34 the axis dropdown and 35 the length or
    /// distance input.
    /// </summary>
    GameItem[] items;
    PopContainerItem[] popItems;
    Text resultLb;
    /// <summary>
    /// Forms the layout path, the save file name and the node ID handed back to the main scene.
    /// </summary>
    string currentName;

    /// <summary>
    /// Reads and writes a static on GameManagerHelper, so the node is shared across scenes and must
    /// be set before Start runs.
    /// </summary>
    private XmlNode node {
        set { GameManagerHelper.node = value; }
        get { return GameManagerHelper.node; }
    }
    /// <summary>
    /// Dereferences node on every access, so each attribute read below needs a loaded node.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    private string m_typeStr;
    private string m_spriteStr;
    /// <summary>
    /// These two values are written into the save file unchanged.
    /// </summary>
    public string typeStr {
        set { m_typeStr = value; }
        get { return m_typeStr; }
    }
    public string spriteStr {
        set { m_spriteStr = value; }
        get { return m_spriteStr; }
    }
    #endregion

    void Start() {
        Umeng.Analytics.Event("冷弯斜卷边Z形钢");

        currentName = "36";

        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        // Runs before the widgets exist, so it can only show an alert and reset the pending file
        // name.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must come after createGameScene, because it writes into items by index.
        loadGameItems(node);
        items[33].addListiner(dropdowns1Changed);
        // Hidden to match the dropdown's first choice (weight), which needs no axis.
        items[34].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        // The decimal count is shown as text, so it is turned into a string here.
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

    public void returnBtnClicked() {
        // Lets the main scene return to this section's entry.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Index 0 is weight by length L in m with no axis. Index 1 is slenderness by effective length
    /// Lo in m. Any other index is an axis shift by distance c in cm. The axis dropdown is shown
    /// only for the last two.
    /// </summary>
    void dropdowns1Changed(int index) {
        GameInput2 input = items[35] as GameInput2;
        if (index == 0) {
            items[34].setAvtive(false);
            input.label1.text = "长度"; input.titleLb.text = "L"; input.label2.text = "m";
        }
        else if (index == 1) {
            items[34].setAvtive(true);
            input.label1.text = "计算长度"; input.titleLb.text = "Lo"; input.label2.text = "m";
        }
        else {
            items[34].setAvtive(true);
            input.label1.text = "平移距离"; input.titleLb.text = "c"; input.label2.text = "cm";
        }
    }
    public void setInstructElements() {

    }

    /// <summary>
    /// Set in loadGameItems and left at 0 until it runs; the calculations below read them.
    /// </summary>
    double A = 0;
    double ix1 = 0, Wx1 = 0, iy1 = 0;
    double ix = 0, iy = 0;
    public void calculateBtnClicked() {
        // Accounts that are not senior get the purchase window and no result.
        if (!SettingParas.isSeniorAccount) {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        // Input that does not parse leaves inputValue at 0 instead of throwing.
        double inputValue = 0; double.TryParse(items[35].value, out inputValue);
        switch (items[33].selectedIndex) {
            case 0: 
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value)); 
                break;
            case 1: 
                // Converts the zero-based dropdown index to axis 1 or 2. Axis 1 uses ix and any
                // other value uses iy.
                int slendernessAxis = items[34].selectedIndex + 1;
                if (slendernessAxis == 1)
                resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                else
                resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                break;
            case 2:
                int shiftAxis = items[34].selectedIndex + 1;
                // Uses the raw Ix or Iy attribute from the node, not a converted display value,
                // together with the area A.
                if (shiftAxis == 1)
                resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                else
                resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                break;
        }

        // Clears the label first so DOText types the new result in over one second, starting from
        // empty. An unmatched index types an empty string.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1f);
    }
    public void clearBtnClicked() {
        // Fades the input's child label and the result label. The fields themselves are not reset
        // here.
        items[35].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    void settingsToggles1Changed(bool value) {
        SettingParas.isShowUnit = value;
        // Only toggles the unit labels; no value needs recomputing.
        foreach (GameItem item in items) item.setUnitLbActive(value);
        new AlertContainer("参数设置成功", false);
    }
    void settingsInputEnded(string valueStr) {
        int decimalCount = 0;
        // Text that is not an integer is ignored with no alert.
        if (int.TryParse(valueStr, out decimalCount)) {
            if (decimalCount >= 0 && decimalCount <= 10) {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else {
                // Values outside 0 to 10 are refused, and the field is set back to the stored
                // decimal count.
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }
    void settingsDropdowns1Changed(int value) {
        // The dropdown index is cast straight to the enum, so option order must match LengthUnit.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }
    void settingsDropdowns2Changed(int value) {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    void settingsDropdowns3Changed(int value) {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    void settingsDropdowns4Changed(int value) {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    public void saveFile(string fileName) {
        XmlDocument xmlDoc = new XmlDocument(); 
        string fileTime = DateTime.Now.ToFileTime().ToString();
        // ToFileTime gives a numeric timestamp, so repeated saves of the same section get distinct
        // file names. The same value is stored as Date.
        string dataPath = Application.persistentDataPath + "//" + currentName + "." + fileTime + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "冷弯斜卷Z" + attributrs["h"].Value + "×" + attributrs["b"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", fileTime);
        // Records which node to reopen from the saved list.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xmlDoc.AppendChild(root);
        xmlDoc.Save(dataPath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }
    public void loadFile(string fileName) {
        // An empty name means no file is pending.
        if (fileName == string.Empty)
            return;

        new AlertContainer("文件已加载成功", false);
        // Clearing the name makes later scene loads skip the alert.
        SettingParas.fileName = string.Empty;
    }

    void loadGameItems(XmlNode node) {
        XmlAttributeCollection attributes = node.Attributes;
        // These raw values are replaced by unit-converted ones when propertyCalculate runs at the
        // end of this method.
        items[1].value = attributes["h"].Value;
        items[2].value = attributes["b"].Value;
        items[3].value = attributes["a"].Value;
        items[4].value = attributes["t"].Value;
        // Derives the area from the mass attribute. For example, m = 7.85 gives A = 7.85 / 0.785 =
        // 10, rounded to three places.
        double m = double.Parse(attributes["m"].Value); A = MathTools.Round(m / 0.785, 3);
        double h = double.Parse(attributes["h"].Value); 
        double Ix1 = double.Parse(attributes["Ix1"].Value); ix1 = SectionCalculation.getRadiusOfInertia(Ix1, A);
        // Wx1 = 20 * Ix1 / h mixes units: Ix1 is read as cm^4 and h as mm. Half the depth in cm
        // is h / 20, so dividing by that gives the factor of 20. For example, Ix1 = 100 and h =
        // 200 give Wx1 = 10.
        Wx1 = 20 * Ix1 / h;
        // Each radius comes from SectionCalculation using the same A, so A must be set first.
        double Iy1 = double.Parse(attributes["Iy1"].Value); iy1 = SectionCalculation.getRadiusOfInertia(Iy1, A);
        double Ix = double.Parse(attributes["Ix"].Value); ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        double Iy = double.Parse(attributes["Iy"].Value); iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        items[8].setElementSpecialSize();
        // Angle is set only here and is not re-converted when units change.
        items[11].value = attributes["Angle"].Value; items[12].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();
        items[18].setElementSpecialSize();
        items[19].setElementSpecialSize();
        items[22].setElementSpecialSize();
        items[23].setElementSpecialSize();
        items[26].setElementSpecialSize();
        items[27].setElementSpecialSize();
        items[28].setElementSpecialSize();
        // Like Angle, k is written once and is unaffected by unit settings.
        items[29].value = attributes["k"].Value; items[29].setElementSpecialSize();
        items[30].setElementSpecialSize(); items[31].setElementSpecialSize();
        // Fills every converted display value and its unit label for the first time.
        propertyCalculate();
    }
    void propertyCalculate() {
        // Always starts from the raw attribute, so repeated calls after unit changes do not
        // compound conversions. Sizes are read as mm.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        // Items 1 to 4 share the section-size unit label.
        for (int i = 1; i <= 4; i++) items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // A uses the area unit, ConvertLength2. The radii of gyration use the property unit,
        // ConvertLengthIntoPropertyUnit. Keep them distinct.
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[6].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        // Moments of inertia are read as cm^4 and converted with the fourth-power helper. Section
        // moduli use the cube helper and the warping constant uses the sixth-power helper.
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix1"].Value), LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix1, LengthUnit.cm), true);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        // Wx1 is the value computed in loadGameItems, while the other section moduli come straight
        // from attributes.
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx1, LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy1"].Value), LengthUnit.cm), true);
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy1, LengthUnit.cm), true);
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy1"].Value), LengthUnit.cm), true);
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx11"].Value), LengthUnit.cm), true);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx2"].Value), LengthUnit.cm), true);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[23].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[24].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy11"].Value), LengthUnit.cm), true);
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[25].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy2"].Value), LengthUnit.cm), true);
        items[25].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[26].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix1y1"].Value), LengthUnit.cm), true);
        items[26].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[27].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["It"].Value), LengthUnit.cm), true);
        items[27].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[28].value = MathTools.RoundStr(UnitTools.ConvertLength6(double.Parse(attributrs["Iw"].Value), LengthUnit.cm), true);
        items[28].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^6");
        items[30].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ww1"].Value), LengthUnit.cm), true);
        items[30].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[31].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ww2"].Value), LengthUnit.cm), true);
        items[31].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        // The mass attribute is read in kg and shown per metre in the chosen mass unit.
        items[8].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[8].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
