/*
 * Shows the stored properties of one section entry in the user's chosen units, and runs a weight,
 * slenderness or shifted moment-of-inertia calculation on request. Start fills the screen from the
 * XML node shared through GameManagerHelper: loadGameItems derives the area, Iy1 and the three
 * radii into fields, then propertyCalculate converts and formats every displayed value. Each
 * settings handler writes to the static SettingParas and reruns propertyCalculate, so the labels
 * follow the new units or decimal count. calculateBtnClicked reads the fields that loadGameItems
 * derived, so it depends on Start having completed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Xml;
using DG.Tweening;

using Algorithm;
using InterfaceClass;

public class GameManager14 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Items are addressed by their position in the layout built from "Xmls/14", so every index
    /// below depends on the order of that layout.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    /// <summary>
    /// Set to "14" in Start; it selects the layout XML, is written as Type when saving and is
    /// passed back to the main scene on return.
    /// </summary>
    private string currentName;
    private string m_typeStr;
    /// <summary>
    /// Only stored here and written into the saved file; they must be set from outside before
    /// saveFile runs, or empty attributes are saved.
    /// </summary>
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }
    private string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }
    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so the entry shown is whatever node was
    /// selected before this scene loaded; attributrs re-reads that node on every access.
    /// </summary>
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    /// <summary>
    /// Area derived from the mass per metre in loadGameItems; it is used for display, for the radii
    /// and for the shifted moment of inertia.
    /// </summary>
    private double A;
    /// <summary>
    /// Derived from Iy, A and X0 in loadGameItems; it is only displayed, never read from the XML.
    /// </summary>
    private double Iy1;

    /// <summary>
    /// Radii computed once from Ix, Iy and Iu with A; the slenderness calculation picks one of them
    /// by axis.
    /// </summary>
    private double ix;
    private double iy;
    private double iu;

    private double ix0;
    private double iy0;

    private void Start()
    {
        Umeng.Analytics.Event("热轧不等边角钢");

        currentName = "14";

        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        // Runs before the items exist because it touches only SettingParas and an alert.
        loadFile(SettingParas.fileName);

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must run before any calculation, because it fills A, Iy1 and the radii that
        // propertyCalculate and calculateBtnClicked read.
        loadGameItems(GameManagerHelper.node);
        items[29].addListiner(dropdowns1Changed);
        // The axis selector starts hidden, matching the weight option (index 0) whose input needs
        // no axis.
        items[30].setAvtive(false);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);

        // Each pop item is given its current SettingParas value before its listener is attached,
        // so the handler is not yet registered while the initial value is set.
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

    public void returnBtnClicked()
    {
        // Stores this screen's name in MainManager.nodeID before MainScene is loaded.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Switches the shared input field between the three calculation modes: index 0 is weight
    /// (length in m, no axis), 1 is slenderness (computed length in m) and any other index is an
    /// axis shift (distance in cm), the last two needing the axis selector.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        var input = items[31] as GameInput2;

        if (index == 0)
        {
            items[30].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[30].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[30].setAvtive(true);

            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    public void setInstructElements()
    {
    }

    public void calculateBtnClicked()
    {
        // Accounts without the senior flag get the purchase window instead, and nothing is
        // calculated.
        if(!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // If the text cannot be parsed, TryParse sets inputValue to 0 and the calculation runs
        // with 0.
        double.TryParse(items[31].value, out inputValue);

        switch (items[29].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The axis dropdown index is shifted by one, so 0, 1 and 2 become axes 1, 2 and 3,
                // paired with ix, iy and iu.
                int slendernessAxis = items[30].selectedIndex + 1;

                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else if (slendernessAxis == 2)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                else
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iu);
                }
                break;
            case 2:

                // Same shift as above; the moments come straight from the XML in cm^4 along with
                // the derived area A and the distance typed in cm.
                int shiftAxis = items[30].selectedIndex + 1;

                if (shiftAxis == 1)
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                else if (shiftAxis == 2)
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                else
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iu"].Value), A, inputValue);
                }

                break;
        }
        // The label is cleared first so the one-second DOText tween types the new result in from
        // empty.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1);
    }

    public void clearBtnClicked()
    {
        // Fades the input field's label and the result label.
        items[31].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    //参数设置传值
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;

        // Every item shows or hides its unit label, whether or not it has one.
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is ignored without a message; for example "2.5" leaves the
        // decimal count unchanged.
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
                // Puts the last accepted decimal count back into the field, so for an input of 12
                // the field shows the previous value again.
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to the enum, so the dropdown's option order has to
        // match LengthUnit's values.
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
        SettingParas.massUnit = (MassUnit)value;

        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    //保存成功反馈信息
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        // The current time as a file-time number names the file and is stored as its Date, so each
        // save gets a separate file.
        string key = DateTime.Now.ToFileTime().ToString();
        // Files end up as "14.<key>.xml" in the persistent data folder.
        string path = Application.persistentDataPath + "//" + currentName + "." + key + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");

        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", key);
        // NodeIndex records which entry of the data set was open, alongside the Type that
        // identifies this screen.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());

        doc.AppendChild(root);
        doc.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    public void loadFile(string fileName)
    {
        // A null name does not equal string.Empty, so only an empty name skips the alert.
        if (fileName == string.Empty) return;
        new AlertContainer("文件已加载成功", false);

        // Cleared after the alert so the message is not shown again on the next scene load.
        SettingParas.fileName = string.Empty;
    }

    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributrs = node.Attributes;
        // The name shown is "∠" followed by the Type attribute.
        items[0].value = "∠" + attributrs["Type"].Value;

        // These raw XML strings are replaced by propertyCalculate at the end of this method with
        // converted, rounded values.
        items[3].value = attributrs["B"].Value;
        items[4].value = attributrs["b"].Value;
        items[5].value = attributrs["d"].Value;
        items[6].value = attributrs["r"].Value;

        items[9].value = attributrs["S"].Value;
        items[9].setElementSpecialSize();

        var mass = double.Parse(attributrs["m"].Value);
        // Area is mass per metre divided by 0.785; for example a mass of 3.14 gives 3.14 / 0.785 =
        // 4 before rounding to three places.
        A = MathTools.Round(mass / 0.785, 3);

        items[11].setElementSpecialSize();

        items[14].setElementSpecialSize();
        items[15].setElementSpecialSize();
        items[16].setElementSpecialSize();
        items[17].setElementSpecialSize();
        items[18].setElementSpecialSize();

        //计算
        var Ix = double.Parse(attributrs["Ix"].Value);
        var Iy = double.Parse(attributrs["Iy"].Value);
        var X0 = double.Parse(attributrs["X0"].Value);
        // Parallel-axis shift of Iy by X0; for example Iy = 10, A = 4 and X0 = 1.5 give 10 + 4 ×
        // 2.25 = 19.
        Iy1 = Iy + A * X0 * X0;

        var Iu = double.Parse(attributrs["Iu"].Value);

        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        iy = SectionCalculation.getRadiusOfInertia(Iy, A);
        iu = SectionCalculation.getRadiusOfInertia(Iu, A);

        // tga is shown exactly as stored, with no unit conversion or rounding.
        items[25].value = attributrs["tga"].Value;

        propertyCalculate();
    }

    private void propertyCalculate()
    {
        // Dimensions stored in mm are converted into the chosen size unit and rounded using the
        // current decimal count; rerunning this after a settings change relabels every value.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);

        // A is in cm² and goes through the area conversion.
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);

        // Moments of inertia are in cm^4, section moduli below in cm³, and radii and centroid
        // distances in cm, each converted with the matching power.
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix1"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        items[17].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy1, LengthUnit.cm), true);
        items[18].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iu"].Value), LengthUnit.cm), true);

        items[19].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[20].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[21].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iu, LengthUnit.cm), true);
        items[22].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wx"].Value), LengthUnit.cm), true);
        items[23].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wy"].Value), LengthUnit.cm), true);
        items[24].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributrs["Wu"].Value), LengthUnit.cm), true);

        items[26].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["X0"].Value), LengthUnit.cm), true);
        items[27].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Y0"].Value), LengthUnit.cm), true);

        // Mass per metre is in kg and is converted into the chosen mass unit.
        items[11].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);

        // Unit labels are refreshed together with the values so the suffixes (², ³, ^4, /m) stay
        // in line with the selected units.
        for (int i = 3; i <= 6; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        }
        items[8].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[23].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[26].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[27].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[11].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }
}
