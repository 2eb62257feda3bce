/*
 * Drives the calculation screen for one cold-formed square tube section (key "31"), whose data
 * comes from the XML node held in GameManagerHelper.node. Start builds the input items and
 * settings popups from "Xmls/31", and loadGameItems derives A, ix and Wx once. propertyCalculate
 * then writes every displayed value in the current SettingParas units. Each settings handler
 * updates SettingParas and re-runs propertyCalculate, so the node must stay set for as long as
 * this screen is alive. The calculate button picks one of three checks from the mode dropdown and
 * animates the text result into the bottom label.
 */
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Algorithm;

public class GameManager31 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    /// <summary>
    /// Addressed by fixed index: 1 and 2 hold h and t, 4 the area, 6 the mass per metre, 9 and 10
    /// Ix and Wx, 12 the mode dropdown, 13 the axis selector and 14 the numeric input.
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// In order: the unit-label toggle, the decimal-count input, then the size, area, property and
    /// mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;
    private Text resultLb;//计算结果文本框

    private string currentName;//当前截面名称
    private string m_typeStr;//截面类别，例如工字钢，槽钢
    private string m_spriteStr;//截面详细名称，例如IA,Iam

    /// <summary>
    /// Backed by the static GameManagerHelper.node, so the node is shared through that field rather
    /// than owned by this component.
    /// </summary>
    private XmlNode node
    {
        set { GameManagerHelper.node = value; }
        get { return GameManagerHelper.node; }
    }

    /// <summary>
    /// A missing attribute gives null here, so a following .Value such as attributrs["Ix"].Value
    /// throws.
    /// </summary>
    private XmlAttributeCollection attributrs
    {
        get { return node.Attributes; }
    }

    /// <summary>
    /// typeStr and spriteStr are read back in this class only by saveFile, which writes them as
    /// TypeStr and SpriteStr.
    /// </summary>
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

    //截面信息
    private double A;//截面积
    /// <summary>
    /// Derived from Ix and A in loadGameItems; used by the slenderness check.
    /// </summary>
    private double ix;//回转半径x轴
    /// <summary>
    /// Set in loadGameItems and only displayed.
    /// </summary>
    private double Wx;

    void Start()
    {
        Umeng.Analytics.Event("冷弯方钢管");
        currentName = "31";
        var mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // Runs before the items are built; it only shows an alert and clears the pending file
        // name.
        loadFile(SettingParas.fileName);//读取计算历史信息

        // The items must exist before loadGameItems, which writes into them and ends with
        // propertyCalculate.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);
        items[12].addListiner(dropdowns1Changed);
        // Hidden to match mode 0, the same state dropdowns1Changed sets for index 0.
        items[13].setAvtive(false);

        // Each popup item is first set to the current SettingParas value and then wired to the
        // handler that writes it back.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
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

    #region 按钮方法

    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void returnBtnClicked()
    {
        // Stores this section key in MainManager.nodeID before switching back to MainScene.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Relabels the input items[14] for the chosen mode: 0 is length L in m with the axis selector
    /// hidden, 1 is effective length Lo in m, and any other index is shift distance c in cm. Every
    /// mode except 0 shows items[13].
    /// </summary>
    private void dropdowns1Changed(int index)
    {
        var input = items[14] as GameInput2;
        if (index == 0)
        {
            items[13].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[13].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[13].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }

    public void setInstructElements()
    {
    }

    /// <summary>
    /// 计算按钮点击
    /// </summary>
    public void calculateBtnClicked()
    {
        // Accounts without senior access get the purchase window and no calculation.
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStr = string.Empty;
        double inputValue = 0;
        // If the text does not parse, inputValue stays 0 and the calculation still runs with 0.
        double.TryParse(this.items[14].value, out inputValue);
        // Mode 0 multiplies by the node's mass attribute m. Case 1 always passes axis 1 with ix,
        // and case 2 passes axis 1 with the node's Ix, A and the input. Any other index leaves
        // resultStr empty.
        switch (this.items[12].selectedIndex)
        {
            case 0:
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                resultStr = SectionCalculation.slendernessRatioCalculateStr(1, inputValue, ix);//回转半径验算
                break;
            case 2:
                resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(1, double.Parse(attributrs["Ix"].Value), A, inputValue);//惯性矩平移
                break;
        }

        //显示
        resultLb.text = string.Empty;
        // Clearing first makes DOText type the string into a blank label over one second.
        resultLb.DOText(resultStr, 1);
    }

    /// <summary>
    /// 清除按钮点击
    /// </summary>
    public void clearBtnClicked()
    {
        // Only fades the input's child LabelCtrl and the result label; A, ix and Wx are untouched.
        items[14].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    /// <summary>
    /// Only shows or hides the unit labels on every item, so the values are not recomputed.
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Text that is not an integer is ignored without an alert. Values from 0 to 10 are accepted
    /// and redrawn; for example "3" gives three decimals. "11" or "-1" shows an error and puts the
    /// old count back into the popup.
    /// </summary>
    private void settingsInputEnded(string valueStr)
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
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// The dropdown index is cast straight to LengthUnit, so the popup's option order must match
    /// the enum order.
    /// </summary>
    private void settingsDropdowns1Changed(int value)
    {
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换", false);
    }

    /// <summary>
    /// Same index-to-LengthUnit cast as the size dropdown, applied to the area unit.
    /// </summary>
    private void settingsDropdowns2Changed(int value)
    {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Same cast, applied to the unit used for Ix and Wx.
    /// </summary>
    private void settingsDropdowns3Changed(int value)
    {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Cast to MassUnit, so option order must match that enum.
    /// </summary>
    private void settingsDropdowns4Changed(int value)
    {
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// 收藏按钮点击
    /// </summary>
    public void saveFile(string fileName)
    {
        //新建xml文档
        XmlDocument doc = new XmlDocument();
        //获取当前时间戳
        string timeStr = System.DateTime.Now.ToFileTime().ToString();
        //保存文件路径
        string savePath = Application.persistentDataPath + "//" + currentName + "." + timeStr + ".xml";
        // The path includes ToFileTime ticks, so each save makes a new file "31.<ticks>.xml". The
        // root records the h×t display name, the key, the type and sprite strings, the same ticks
        // and GameManagerHelper.NodeIndex.
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "冷弯方钢管" + attributrs["h"].Value + "×" + attributrs["t"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);
        doc.Save(savePath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// 加载计算列表历史数据
    /// </summary>
    /// <param name="fileName"></param>
    public void loadFile(string fileName)
    {
        // Only an exact empty string returns early. Any other value shows the alert and clears
        // SettingParas.fileName, so the next Start skips it.
        if (fileName == string.Empty) return;

        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }

    #endregion

    #region 显示页方法
    /// <summary>
    /// 加载计算界面
    /// </summary>
    private void loadGameItems(XmlNode node)
    {
        // h and t written here are raw and are overwritten with unit-converted text by
        // propertyCalculate at the end.
        var attrs = node.Attributes;
        items[1].value = attrs["h"].Value;//边长
        items[2].value = attrs["t"].Value;//管壁厚度
        //计算截面积
        double m = double.Parse(attrs["m"].Value);
        // Rounded to 3 places; for example m = 3.14 gives A = 4.0.
        A = MathTools.Round(m / 0.785, 3);
        //计算回转半径
        double h = double.Parse(attrs["h"].Value);
        // Wx below is 20 * Ix / h; for example Ix = 100 and h = 40 give Wx = 50.
        double Ix = double.Parse(attrs["Ix"].Value);
        // Needs A, so it must stay after the area line.
        ix = SectionCalculation.getRadiusOfInertia(Ix, A);
        //计算截面模量
        Wx = 20 * Ix / h;

        items[6].setElementSpecialSize();
        items[9].setElementSpecialSize();//惯性矩
        // Must run last, once A, ix and Wx are set.
        propertyCalculate();
    }

    /// <summary>
    /// 这个方法可以提供给 系统单位更换 后调用，刷新截面性质单位
    /// </summary>
    private void propertyCalculate()
    {
        //截面尺寸
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
        // h above and t here are stored in mm and converted to the current size unit.
        items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["t"].Value), LengthUnit.mm), true);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        //截面积
        items[4].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);

        items[4].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");

        // Ix is read from the node in cm⁴, and Wx is computed in cm³; their labels add "^4" and
        // "³" to the property unit.
        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);

        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

        // Mass per metre is read in kg.
        items[6].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion

}
