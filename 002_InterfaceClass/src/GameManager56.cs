/*
 * Shows the section properties of one tube section from the XmlNode shared through
 * GameManagerHelper, and answers a weight, slenderness or parallel-axis query about it. Start
 * builds the scene items and the settings pop-up from the "Xmls/56" layout. It then derives area,
 * radii of gyration and section moduli into fields, and draws every value through
 * propertyCalculate. The settings handlers rewrite the static SettingParas and call
 * propertyCalculate again, so the values and unit labels are refreshed together. For senior
 * accounts only, calculateBtnClicked picks a formula from items[17] and animates the returned text
 * into resultLb. saveFile writes a small favourite record under the persistent data path, and
 * returnBtnClicked hands currentName to MainManager before loading the main scene.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 冷拨椭圆形钢管截面几何特性/参数管理类
/// </summary>
public class GameManager56 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IClearCtrl{

    /// <summary>
    /// 截面xml节点
    /// </summary>
    private XmlNode node {
        // The node is held in a static on GameManagerHelper, so this page works on whichever
        // section was stored there before the scene loaded.
        get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; }
    }
    /// <summary>
    /// Reads back through node on every access; a missing attribute makes attributrs["x"] null, so
    /// the .Value that follows each lookup would throw.
    /// </summary>
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }
    /// <summary>
    /// 场景元素
    /// </summary>
    private GameItem[] items;
    /// <summary>
    /// Settings controls in the order Start wires them: unit toggle, decimal count, then the size,
    /// area, property and mass unit dropdowns.
    /// </summary>
    private PopContainerItem[] popItems;
    /// <summary>
    /// 结果label
    /// </summary>
    private Text resultLb;
    /// <summary>
    /// 页面名字
    /// </summary>
    private string currentName;
    /// <summary>
    /// 收藏相关文字
    /// </summary>
    private string m_typeStr;
    /// <summary>
    /// These are set from outside and copied as they are into the TypeStr and SpriteStr attributes
    /// by saveFile; nothing in this class assigns them.
    /// </summary>
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    private string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    /// <summary>
    /// 截面面积、回转半径、抗弯截面模量
    /// </summary>
    private double A, ix, iy,Wx,Wy;
    /// <summary>
    /// 初始化
    /// </summary>
    private void Start() {

		// Sends one analytics event each time the page starts.
		Umeng.Analytics.Event("冷拔椭圆形钢管");

        // The page id serves as the layout resource suffix, the saved file prefix, the Type
        // attribute and the id handed back to MainManager.
        currentName = "56";
        //查找游戏场景中的答案label
        Transform mainContainer= GameObject.Find("Canvas/MainContainer").transform;
        // This is found by hierarchy path: if either object is renamed, Find returns null and
        // Start throws here.
        resultLb= mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
        //加载文件释放结果
        loadFile(SettingParas.fileName);
        //创建游戏场景
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // This must follow createGameScene, because it writes into items. It also sets A, ix, iy,
        // Wx and Wy, which propertyCalculate and calculateBtnClicked both read.
        loadGameItems(GameManagerHelper.node);
        //查找右上角输入栏
        items[17].addListiner(dropdowns1Changed);
        // Hidden at start so the page matches query 0 (weight), which needs no axis.
        items[18].setAvtive(false);
        //创建设置弹窗面板
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal+string.Empty);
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
    /// 返回按钮点击后
    /// </summary>
    public void returnBtnClicked() {
        // Stored in a static before the scene switch, because this object is gone once MainScene
        // loads.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    /// <summary>
    /// 右上角查询项点击
    /// </summary>
    /// <param name="index"></param>
    private void dropdowns1Changed(int index) {
        // The as-cast yields null if items[19] is not a GameInput2, and the label writes below
        // would then throw.
        GameInput2 input = items[19] as GameInput2;
        //重量
        if (index == 0) {
            // Weight needs only a length in metres, so the axis choice is hidden.
            items[18].setAvtive(false);
            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        //长细比
        else if (index == 1) {
            // Slenderness depends on which radius of gyration is used, so the axis choice is
            // shown.
            items[18].setAvtive(true);
            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        //平行移轴定理
        else {
            // Every index other than 0 and 1 lands here, relabelling the input as a shift distance
            // in cm.
            items[18].setAvtive(true);
            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
    }
    /// <summary>
    /// 实例化界面元素
    /// </summary>
    public void setInstructElements() {
    }
    /// <summary>
    /// 计算按钮点击后
    /// </summary>
    public void calculateBtnClicked() {
        // Non-senior accounts get the purchase window, and the method returns before any input is
        // read.
        if (!SettingParas.isSeniorAccount) {
            PurchaseManager pManager = 
                GameObject.Find("GameManager").GetComponent<PurchaseManager>();
            pManager.createCalculatePurchaseWindow();
            return;
        }
        string resultStr=string.Empty;
        double inputValue=0;
        // The TryParse result is ignored, so empty or non-numeric text reaches the chosen formula
        // as 0.
        double.TryParse(items[19].value, out inputValue);
        // Dispatch is 0 weight, 1 slenderness, 2 parallel-axis shift; any other index leaves
        // resultStr empty and the label animates to blank.
        switch (items[17].selectedIndex) {
            case 0:
                // Weight uses the raw per-metre mass attribute m, not the unit-converted display
                // value.
                resultStr = WeightCalculation.weightCalculateStr(inputValue, double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // Axis numbers are 1-based: selector index 0 gives 1 and uses ix, while any other
                // index takes the else branch with iy.
                int slendernessAxis = items[18].selectedIndex + 1;
                //x轴
                if (slendernessAxis == 1) {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue,ix);
                }
                //y轴
                else {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                int shiftAxis = items[18].selectedIndex+1;
                //x轴
                if (shiftAxis==1) {
                    // The shift combines the raw Ix from the XML, the derived area A and the
                    // entered distance c.
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Ix"].Value), A, inputValue);
                }
                //y轴
                else {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, double.Parse(attributrs["Iy"].Value), A, inputValue);
                }
                break;
                
        }
        //滚动显示答案
        resultLb.text = string.Empty;
        // The label is cleared first so the DOTween tween types the result in from empty over 1
        // second, with rich text on and no scramble characters.
        resultLb.DOText(resultStr, 1f, true, ScrambleMode.None);


    }
    /// <summary>
    /// 清除按钮点击后
    /// </summary>
    public void clearBtnClicked() {
        //查找游戏场景中的输入框
        items[19].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        // Runs a fade on the input field's LabelCtrl and a second fade on the result label; this
        // method sets no text itself.
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    /// <summary>
    /// 单位切换-Toggles
    /// </summary>
    /// <param name="value"></param>
    private void settingsToggles1Changed(bool value) {
        // The static setting changes first, then every item's unit label is shown or hidden to
        // match.
        SettingParas.isShowUnit = value;
        foreach (GameItem item in items) {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功",false);
    }
    /// <summary>
    /// 数据精度-InputField
    /// </summary>
    /// <param name="valueStr"></param>
    private void settingsInputEnded(string valueStr) {
        int decimalCount = 0;
        // Text that is not an integer is dropped silently: no alert, no field reset and no redraw.
        if (int.TryParse(valueStr,out decimalCount)) {
            // The accepted range is 0 to 10 inclusive. For example, "3" sets three decimals and
            // redraws all values, while "12" raises an error alert and rewrites the field with the
            // previous count.
            if (decimalCount>=0&&decimalCount<=10) {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为"+SettingParas.Decimal+"位小数",false);
            }
            else {
                new AlertContainer("小数位限制在0~10",true);
                popItems[1].setElement(string.Empty+SettingParas.Decimal);
            }
        }
    }
    /// <summary>
    /// 截面尺寸单位-Dropdowns
    /// </summary>
    /// <param name="value"></param>
    private void settingsDropdowns1Changed(int value) {
        // The dropdown index is cast straight to the enum, so the option order must match
        // LengthUnit; propertyCalculate then redraws values and labels.
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换",false);
    }
    /// <summary>
    /// 截面积单位-Dropdowns
    /// </summary>
    /// <param name="value"></param>
    private void settingsDropdowns2Changed(int value) {
        // The area setting is also a LengthUnit; propertyCalculate adds the squared suffix to its
        // label.
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    /// <summary>
    /// 截面特性单位-Dropdowns
    /// </summary>
    /// <param name="value"></param>
    private void settingsDropdowns3Changed(int value) {
        SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    /// <summary>
    /// 质量单位-Dropdowns
    /// </summary>
    /// <param name="value"></param>
    private void settingsDropdowns4Changed(int value) {
        // Same pattern as the length units, but cast to MassUnit before the redraw.
        SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();
        new AlertContainer("参数设置成功", false);
    }
    /// <summary>
    /// 存储
    /// </summary>
	public void saveFile(string fileName)
	{
		//实例化一Xml文档对象
		XmlDocument xmlNodeDocument = new XmlDocument();
		//当前文件本地存储路径文件名
		string date = System.DateTime.Now.ToFileTime().ToString(); //获取当前时间作为存储名
		// ToFileTime is the local time in 100-nanosecond ticks since 1601, so the file is named
		// like "56.<ticks>.xml" and the same tick string goes into the Date attribute.
		string path = Application.persistentDataPath + "//" +currentName+ "." + date + ".xml";
		//实例化根节点
		XmlElement root = xmlNodeDocument.CreateElement("SaveFile");
		// The display name is the fixed prefix plus the a, b and s attribute strings joined with
		// ×; for example, a=50, b=25, s=2 gives 椭圆管50×25×2.
		root.SetAttribute("FileName", "椭圆管"+attributrs["a"].Value+"×"+attributrs["b"].Value+"×"+attributrs["s"].Value);
		root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
		root.SetAttribute("Date", date);
        // The record holds only identifying attributes (type, labels, time, node index), with no
        // computed section values.
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
		//追加到文档中
		xmlNodeDocument.AppendChild(root);
		//保存
		xmlNodeDocument.Save(path);

        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    /// <summary>
    /// 加载文件
    /// </summary>
    public void loadFile(string fileName)
    {
        // An empty name returns at once; null does not equal string.Empty, so it goes on to the
        // alert.
        if (fileName==string.Empty) {
            return;
        }
        // After the alert the static name is cleared, so the next page start takes the early
        // return unless a new name is set.
        new AlertContainer("文件已加载成功",false);
        //重置fileName
        SettingParas.fileName = string.Empty;
    }
    /// <summary>
    /// 加载游戏场景元素
    /// </summary>
    /// <param name="node">截面节点</param>
    private void loadGameItems(XmlNode node) {

        // This local shadows the attributrs property; Start passes GameManagerHelper.node, so both
        // read the same node.
        XmlAttributeCollection attributrs = node.Attributes;

        #region 设置截面面积显示
        double weight = double.Parse(attributrs["m"].Value);
        // Area is derived from mass per metre and rounded to 3 places: m = 7.85 gives A = 7.85 /
        // 0.785 = 10.000.
        A = MathTools.Round(weight/0.785,3);
        items[7].setElementSpecialSize();
        #endregion

        #region 计算回转半径、抗弯截面模量并设置label
        double a = double.Parse(attributrs["a"].Value);
        double b = double.Parse(attributrs["b"].Value);
        double Ix = double.Parse(attributrs["Ix"].Value);
        double Iy = double.Parse(attributrs["Iy"].Value);
        // The radii use the rounded A, so that rounding carries into ix, iy and the slenderness
        // result.
        ix = SectionCalculation.getRadiusOfInertia(Ix,A);
        iy = SectionCalculation.getRadiusOfInertia(Iy,A);
        // Wx divides by b and Wy by a: Ix = 100, b = 50 gives Wx = 20 × 100 / 50 = 40. A zero
        // dimension gives an infinite double here, not an exception.
        Wx = 20 * Ix / b;
        Wy = 20 * Iy / a;
        items[10].setElementSpecialSize();
        items[11].setElementSpecialSize();
        #endregion

        #region 截面属性显示
        // Runs last so every derived field above is set before anything is drawn.
        propertyCalculate();
        #endregion

    }
    /// <summary>
    /// 截面特性计算
    /// </summary>
    private void propertyCalculate() {
        //截面尺寸
        items[1].value =
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["a"].Value), LengthUnit.mm), true);
        items[2].value =
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["b"].Value), LengthUnit.mm), true);
        items[3].value =
            MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["s"].Value), LengthUnit.mm), true);
        // Every call refreshes both the value and its unit label, so a unit change updates them
        // together; dimensions pass through ConvertLength with mm.
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        //截面面积
        items[5].value =
            MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        // The area shown is the derived A passed with cm to ConvertLength2, not an XML attribute.
        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        //每米长度的重量
        items[7].value =
            MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
        // The label gets "/m" appended; calculateBtnClicked still uses the unconverted m
        // attribute.
        items[7].setUnitLbContent(UnitTools.MassUnitStr + "/m");
        //截面几何特性
        items[10].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value), LengthUnit.cm), true);
        items[11].value =
            MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value), LengthUnit.cm), true);
        // Each kind of quantity pairs a conversion with its label power: ConvertLength4 with ^4
        // here, ConvertLength3 with ³ for the moduli below.
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        //截面回转半径
        items[12].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        // Radii go through ConvertLengthIntoPropertyUnit and take the property unit label, not the
        // size unit.
        items[13].value =
            MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        //截面抗弯载面模量
        items[14].value =
            MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        // Wx and Wy are the fields set in loadGameItems; a call made before that method would show
        // their default 0.
        items[15].value =
            MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }

}
