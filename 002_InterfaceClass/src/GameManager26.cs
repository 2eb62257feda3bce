/*
 * Displays one section taken from the shared GameManagerHelper.node. loadGameItems computes a
 * single second moment from the s attribute and uses it for both axes, so each x value equals its
 * y value. propertyCalculate writes all values into the display items in the current units, and
 * every settings change reruns it. The mode dropdown switches the input's labels between length,
 * effective length and shift distance. The calculate button is closed to non-senior accounts and
 * works on the cached values. A favourite keeps only root attributes and the node index, because
 * everything shown is rebuilt from the node.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml;
using DG.Tweening;
using Umeng;
using Algorithm;
using InterfaceClass;

public class GameManager26 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Indices come from the "Xmls/26" layout: 15 picks the mode, 16 the axis and 17 holds the
    /// numeric input; 1, 3, 5 and 8–13 display properties.
    /// </summary>
    GameItem[] items;
    PopContainerItem[] popItems;
    Text resultLb;

    string currentName;

    string m_typeStr;
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    /// <summary>
    /// Every access goes through the static GameManagerHelper.node, so this page reads whichever
    /// section is selected there; attributrs fetches the attributes anew each time.
    /// </summary>
    XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    XmlAttributeCollection attributrs { get { return node.Attributes; } }
    /// <summary>
    /// Filled once by loadGameItems in cm-based units and only read afterwards by the calculations
    /// and by propertyCalculate.
    /// </summary>
    double A, Ix, Iy, ix, iy, Wx, Wy;

    void Start()
    {
        Analytics.Event("热轧八角钢");

        currentName = "26";
        Transform trans = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = trans.Find("BottomContainer/Label1").GetComponent<Text>();

        //加载文件
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        // A null GameManagerHelper.node makes this throw; it must be chosen before the scene
        // loads.
        loadGameItems(GameManagerHelper.node);

        items[15].addListiner(dropdowns1Changed);
        // Hidden from the start to match the index 0 branch of dropdowns1Changed, where no axis is
        // needed.
        items[16].setAvtive(false);

        //系统设置面板控件添加事件
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //单位开关
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        //精度设置
        popItems[1].setElement(SettingParas.Decimal.ToString());
        popItems[1].addListiner(settingsInputEnded);
        //单位设置
        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);
        popItems[3].setElement((int)SettingParas.areaUnit);
        popItems[3].addListiner(settingsDropdowns2Changed);
        popItems[4].setElement((int)SettingParas.propertyUnit);
        popItems[4].addListiner(settingsDropdowns3Changed);
        popItems[5].setElement((int)SettingParas.massUnit);
        popItems[5].addListiner(settingsDropdowns4Changed);
    }

    #region 界面方法

    public void returnBtnClicked()
    {
        //记录当前界面，用于生成对应收藏栏快捷按钮
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    void dropdowns1Changed(int index)
    {
        // The cast returns null if items[17] is not a GameInput2, and the label assignments would
        // then throw.
        GameInput2 input = items[17] as GameInput2;
        if (index == 0)
        {
            items[16].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            // Index 2 switches the unit label to cm because the input becomes a shift distance
            // rather than a length.
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[16].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[16].setAvtive(true);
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
        // Without a senior account this only opens the purchase window and returns.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string result = string.Empty;
        //检查输入值是否合法
        double inputValue = 0;
        // A failed parse is not reported; inputValue stays 0 and is used as is.
        double.TryParse(items[17].value, out inputValue);

        // No case matches above 2, so result stays empty and the label ends up blank.
        switch (items[15].selectedIndex)
        {
            //计算重量
            case 0:
                result = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            //计算长细比
            case 1:
                // Because ix equals iy here, both axis choices give the same slenderness; only the
                // axis number passed along differs.
                int slendernessAxis = items[16].selectedIndex + 1;
                if (slendernessAxis == 1)
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            //计算平移后惯性矩
            case 2:
                int shiftAxis = items[16].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Ix, A, inputValue);
                }
                else
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Iy, A, inputValue);
                }
                break;
        }
        resultLb.text = string.Empty;
        // With rich text enabled, markup in the result is applied rather than typed out as visible
        // characters.
        resultLb.DOText(result, 1, richTextEnabled: true);
    }

    public void clearBtnClicked()
    {
        items[17].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion   

    #region ItemCtrl

    //显示设置
    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }
    //精度设置
    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                // Stored first so that propertyCalculate rounds with the new precision.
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
        // Switching the size unit reformats all properties, not only the dimension, since
        // propertyCalculate redraws everything.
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

    #region 收藏栏方法

    public void saveFile(string fileName)
    {
        //创建XML文档
        XmlDocument xmlDoc = new XmlDocument();

        string date = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile");//创建根节点
        // Built from the raw s text of the node, not from the converted display value.
        root.SetAttribute("FileName", "热轧八角钢s=" + attributrs["s"].Value);//根节点的属性
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", date);//根节点的属性
        // The index of the selected node is what a favourite restores; the item values are not
        // written.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        xmlDoc.AppendChild(root);
        //保存XML文档
        xmlDoc.Save(filePath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }
    public void loadFile(string fileName)
    {
        // Any non-empty name counts as loaded here: the name is cleared and an alert shown, with
        // nothing read from disk.
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }
    #endregion

    #region 业务逻辑方法

    void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attrs = node.Attributes;

        double m = double.Parse(attrs["m"].Value);
        // Example: m = 7.85 gives A = 7.85 / 0.785 = 10.000 after rounding to three decimals.
        A = MathTools.Round(m / 0.785, 3);

        items[5].setElementSpecialSize();

        double s = double.Parse(attrs["s"].Value) / 10;
        // One second moment serves both axes. For example, an s attribute of "30" gives s = 3 and
        // then Wx = Wy = Ix·2 / 3.
        Ix = Iy = SectionCalculation.octagonSteelICalculate(s);
        ix = iy = SectionCalculation.getRadiusOfInertia(Ix, A);
        Wx = Wy = Ix * 2 / s;

        items[8].setElementSpecialSize();
        items[9].setElementSpecialSize();

        propertyCalculate();

    }

    void propertyCalculate()
    {
        // The raw s is converted from mm while the cached fields are converted from cm, which the
        // division by 10 in loadGameItems makes consistent.
        items[1].value = UnitTools.ConvertLength(double.Parse(attributrs["s"].Value), LengthUnit.mm).RoundStr(true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        items[3].value = UnitTools.ConvertLength2(A, LengthUnit.cm).RoundStr(true);
        items[3].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        items[5].value = UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg).RoundStr(true);
        items[5].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        // Ix and Iy hold the same number here, so items 8 and 9, 10 and 11, and 12 and 13 always
        // display equal pairs.
        items[8].value = UnitTools.ConvertLength4(Ix, LengthUnit.cm).RoundStr(true);
        items[9].value = UnitTools.ConvertLength4(Iy, LengthUnit.cm).RoundStr(true);
        items[8].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

        items[10].value = UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm).RoundStr(true);
        items[11].value = UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm).RoundStr(true);
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

        items[12].value = UnitTools.ConvertLength3(Wx, LengthUnit.cm).RoundStr(true);
        items[13].value = UnitTools.ConvertLength3(Wy, LengthUnit.cm).RoundStr(true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }
    #endregion
}
