/*
 * Shows the stored properties of one section entry in the user's chosen units, and runs a weight,
 * slenderness or shifted moment-of-inertia calculation on request. Start reads the XML node shared
 * through GameManagerHelper; loadGameItems builds the displayed name, derives the area A and then
 * calls propertyCalculate, which converts and formats every value. Settings handlers write to the
 * static SettingParas and rerun propertyCalculate. calculateBtnClicked derives ix from Ix and A on
 * each call, and the slenderness and shift results are produced only for the first axis.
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

public class GameManager15 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Items are addressed by their position in the layout built from "Xmls/15", so every index
    /// below depends on that layout's order.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;
    private string m_typeStr;
    /// <summary>
    /// Only stored here and written into the saved file; they need to be set from outside before
    /// saveFile runs.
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
    /// selected before this scene loaded.
    /// </summary>
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    /// <summary>
    /// Area derived in loadGameItems; both display and calculations read it.
    /// </summary>
    private double A;

    private void Start()
    {
        Umeng.Analytics.Event("热轧L型钢");

        currentName = "15";

        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        // Runs before the items exist because it touches only SettingParas and an alert.
        loadFile(SettingParas.fileName);

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Must run before any calculation because it sets A.
        loadGameItems(GameManagerHelper.node);
        items[18].addListiner(dropdowns1Changed);
        // The axis selector starts hidden, matching the weight option at index 0.
        items[19].setAvtive(false);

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
    /// Index 0 is weight (length in m, no axis), 1 is slenderness (computed length in m) and any
    /// other index is an axis shift (distance in cm); the last two show the axis selector.
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        var input = items[20] as GameInput2;

        if (index == 0)
        {
            items[19].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[19].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[19].setAvtive(true);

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
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // If the text cannot be parsed, inputValue stays 0.
        double.TryParse(items[20].value, out inputValue);

        switch (items[18].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // ix is computed on each call as the square root of Ix / A; for example Ix = 16
                // and A = 4 give ix = 2.
                double Ix = double.Parse(node.Attributes["Ix"].Value);
                var ix = Math.Sqrt(Ix / A);

                // The axis index is the dropdown index plus one; only axis 1 produces a result
                // here, and any other axis leaves resultStr empty, so the label ends up blank.
                int slendernessAxis = items[19].selectedIndex + 1;

                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                break;
            case 2:
                // Same axis numbering as above; axis 1 uses the stored Ix with A and the distance
                // typed in cm.
                int shiftAxis = items[19].selectedIndex + 1;

                if (shiftAxis == 1)
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }

                break;
        }
        // Cleared first so the one-second DOText tween types the result in from empty.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1);
    }

    public void clearBtnClicked()
    {
        items[20].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    //参数设置传值
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;

        // Every item shows or hides its unit label.
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Input that is not an integer is ignored without a message.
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
                // Puts the last accepted decimal count back into the field after an out-of-range
                // entry such as 11.
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The dropdown index is cast straight to the enum, so the option order must match
        // LengthUnit.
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

        // The current time as a file-time number names the file and is stored as Date, so each
        // save writes a new file "15.<key>.xml".
        string key = DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + key + ".xml";

        XmlElement root = doc.CreateElement("SaveFile");

        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", key);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());

        doc.AppendChild(root);
        doc.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    public void loadFile(string fileName)
    {
        // Only an empty name skips the alert; a null name still shows it.
        if (fileName == string.Empty) return;
        new AlertContainer("文件已加载成功", false);

        // Cleared so the alert does not repeat on the next scene load.
        SettingParas.fileName = string.Empty;
    }

    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributrs = node.Attributes;

        items[3].value = attributrs["B"].Value;
        items[4].value = attributrs["b"].Value;
        items[5].value = attributrs["D"].Value;
        items[6].value = attributrs["d"].Value;
        // The name is built from the raw XML strings before unit conversion; for example B "100",
        // b "80", D "10" and d "8" give "L100×80×10×8".
        items[0].value = "L" + items[3].value + "×" + items[4].value + "×" + items[5].value + "×" + items[6].value;

        items[7].value = attributrs["r"].Value;
        items[8].value = attributrs["r1"].Value;

        var mass = double.Parse(attributrs["m"].Value);
        // Area is mass per metre divided by 0.785; for example a mass of 3.14 gives 4 before
        // rounding to three places.
        A = MathTools.Round(mass / 0.785, 3);
        items[12].setElementSpecialSize();

        items[15].setElementSpecialSize();

        // Replaces the raw strings in items 3 to 8 with converted, rounded values.
        propertyCalculate();
    }

    private void propertyCalculate()
    {
        // Dimensions stored in mm are converted into the chosen size unit and rounded using the
        // current decimal count.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["B"].Value), LengthUnit.mm), true);
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["D"].Value), LengthUnit.mm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);

        items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r"].Value), LengthUnit.mm), true);
        items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["r1"].Value), LengthUnit.mm), true);

        // Area in cm², Ix in cm^4 and Y0 in cm are each converted with their matching power.
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);

        items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["Y0"].Value), LengthUnit.cm), true);

        // Mass per metre is in kg and is converted into the chosen mass unit.
        items[12].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);

        // Sets the size unit label for items 3 to 8; the labels for items 10, 12, 15 and 16 get
        // the same text on each of the six passes.
        for (int i = 3; i <= 8; i++)
        {
            items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
            items[10].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
            items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
            items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

            items[12].setUnitLbContent(UnitTools.MassUnitStr + "/m");
        }
    }
}
