/*
 * Drives one Unity scene that shows the stored properties of a single section record, derives more
 * values from them, and runs one of three calculations on a user-typed value. Start builds the UI
 * items from the "Xmls/34" layout, fills them from the shared XML node in GameManagerHelper.node,
 * and wires dropdown and settings callbacks. loadGameItems computes A, ix, Wx, iy, Wymax, Wymin
 * and Iy1 once; propertyCalculate and calculateBtnClicked only read them. Settings changes write
 * to the static SettingParas and then redraw every displayed value through propertyCalculate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Xml;
using Algorithm;
using InterfaceClass;
using DG.Tweening;
using UnityEngine.Events;

public class GameManager34 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
	/// <summary>
	/// Forwards to the static GameManagerHelper.node, so this scene reads whichever record was
	/// stored there before it loaded; every attribute read in this class goes through it.
	/// </summary>
	private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
	/// <summary>
	/// Read on each access with no null check, so any attribute lookup throws
	/// NullReferenceException if node is null.
	/// </summary>
	private XmlAttributeCollection attributrs { get { return node.Attributes; } }
	
	/// <summary>
	/// Both arrays are addressed only by fixed positions, so the order the factories build them in
	/// from the "Xmls/34" layout must match the indices used throughout this class.
	/// </summary>
	private GameItem[] items;
	private PopContainerItem[] popItems;
	private Text resultLb;
	private string currentName;
	private string m_typeStr;
	private string m_spriteStr;
	public string typeStr { get { return m_typeStr; } set { m_typeStr = value; }}
	public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; }}
	//数据
	private double A;
	/// <summary>
	/// Derived once in loadGameItems from the XML attributes and then reused unchanged by
	/// propertyCalculate and calculateBtnClicked.
	/// </summary>
	private double ix, Wx, iy, Wymax, Wymin, Iy1;	
    private void Start()
	{
		Umeng.Analytics.Event("冷弯卷边槽钢");

		currentName = "34";
		Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();
		
		// Items must exist before loadGameItems fills them, and loadGameItems must run before any
		// calculation, because A, ix and iy stay 0 until it does.
		loadFile (SettingParas.fileName);
		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);
		loadGameItems (GameManagerHelper.node);
		items [20].setElementsWhenSpecial ("e<size=40>0</size>");
		items [27].addListiner (dropdowns1Changed);
		// Hidden at start because dropdown index 0 needs no axis choice; dropdowns1Changed shows
		// it again for indices 1 and 2.
		items [28].setAvtive (false);

		popItems = PopContainerFactory.createPopItems ("Xmls/" + currentName);
		popItems [0].setElement (SettingParas.isShowUnit);
		popItems [0].addListiner (settingsToggles1Changed);
		popItems [1].setElement (SettingParas.Decimal + string.Empty);
		popItems [1].addListiner (settingsInputEnded);
		popItems[2].setElement((int)SettingParas.sizeUnit);
		popItems[2].addListiner(settingsDropdowns1Changed);
		popItems[3].setElement((int)SettingParas.areaUnit);
		popItems[3].addListiner(settingsDropdowns2Changed);
		popItems[4].setElement((int)SettingParas.propertyUnit);
		popItems[4].addListiner(settingsDropdowns3Changed);
		popItems[5].setElement((int)SettingParas.massUnit);
		popItems[5].addListiner(settingsDropdowns4Changed);      
	}
		
	//返回按钮点击
	public void returnBtnClicked ()
	{
		MainManager.nodeID = currentName;
		SceneManager.LoadScene ("MainScene");
	}
	//参数选择下拉框值改变
	void dropdowns1Changed(int index)
	{
		// An 'as' cast, so if item 29 is not a GameInput2 the label writes below throw
		// NullReferenceException.
		GameInput2 input = items [29] as GameInput2;
		if (index == 0) 
		{
			items [28].setAvtive (false);
			input.label1.text = "长度";
			input.titleLb.text = "L";
			input.label2.text = "m";
		}
		else if (index == 1)
		{
			items [28].setAvtive (true);
			input.label1.text = "计算长度";
			input.titleLb.text = "Lo";
			input.label2.text = "m";
		}
		else
		{
			items [28].setAvtive (true);
			input.label1.text = "平移距离";
			input.titleLb.text = "c";
			input.label2.text = "cm";
		}
	}
	
	public void setInstructElements()
	{
		
	}
	
	//计算按钮点击
	public void calculateBtnClicked ()
	{
		// Non-senior accounts get the purchase window and no result.
		if (!SettingParas.isSeniorAccount)
		{
			GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
			return;
		}

		string str = string.Empty;
		double inputValue = 0f;
		// If the input is empty or not a number, TryParse leaves inputValue at 0, and the calculation
		// still runs with 0.
		double.TryParse (items[29].value, out inputValue);
		// Index 0 uses the raw m attribute, index 1 the derived ix or iy, and index 2 the raw Ix
		// or Iy together with the derived A. Any other index matches no case and leaves str empty,
		// so the label is simply cleared.
		switch (items [27].selectedIndex)
		{
		case 0:
			str = WeightCalculation.weightCalculateStr (inputValue, double.Parse (attributrs ["m"].Value));
			break;
		case 1:
			// Axis dropdown index 0 becomes axis 1 and uses ix; any other index becomes axis 2 and
			// uses iy.
			int slendernessAxis = items [28].selectedIndex + 1;
			if (slendernessAxis == 1)
				str = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, ix);
			else
				str = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, iy);
			break;
		case 2:
			int shiftAxis = items [28].selectedIndex + 1;
			if (shiftAxis == 1)
				str = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Ix"].Value), A, inputValue);
			else
				str = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Iy"].Value), A, inputValue);
			break;
		}
		// The label is emptied first so that DOText types the new result in from nothing over one
		// second instead of starting from the previous text.
		resultLb.text = string.Empty;
		resultLb.DOText (str, 1f);
	}
	
	//清除按钮点击
	public void clearBtnClicked ()
	{
		items [29].objTransform.GetComponentInChildren<LabelCtrl> ().playFadeAnimation ();
		resultLb.GetComponent<LabelCtrl> ().playFadeAnimation2 ();
	}

	//弹出界面参数设置
	private void settingsToggles1Changed(bool value)
	{
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items) 
		{
			item.setUnitLbActive (value);
		}
		new AlertContainer ("参数设置成功");
	}
	
	private void settingsInputEnded(string valueStr)
	{
		int decimalCount = 0;
		// Text that is not an integer is ignored without any alert. For example, "3" is stored and
		// every value is redrawn at 3 decimals, while "12" shows the range alert and the field is
		// reset to the current setting.
		if (int.TryParse (valueStr, out decimalCount))
		{
			if (decimalCount >= 0 && decimalCount <= 10)
			{
				SettingParas.Decimal = decimalCount;
				// Only the property panel is redrawn; the result label keeps its old text until
				// calculate is pressed again.
				propertyCalculate ();
				new AlertContainer ("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数");
			}
			else
			{
				new AlertContainer ("小数位限制在0~10", true);
				popItems [1].setElement (string.Empty + SettingParas.Decimal);
			}
		}
	}
	
	//截面尺寸单位切换
	private void settingsDropdowns1Changed(int value)
	{
		// Each unit handler writes the static setting first, because propertyCalculate reads the
		// units from UnitTools, which derives them from SettingParas.
		SettingParas.sizeUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功\n截面尺寸单位已切换");
	}
	
	//截面面积单位切换
	private void settingsDropdowns2Changed(int value)
	{
		SettingParas.areaUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功");
	}
	
	//截面特性单位切换
	private void settingsDropdowns3Changed(int value)
	{
		SettingParas.propertyUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功");
	}
	
	//质量单位切换
	private void settingsDropdowns4Changed(int value)
	{
		SettingParas.massUnit = (MassUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功");
	}

	
	//保存文件
	public void saveFile(string fileName)
	{
		XmlDocument doc = new XmlDocument ();
		// The file-time tick count gives both the record's file-name suffix and its Date
		// attribute, so the two always match.
		string date = DateTime.Now.ToFileTime ().ToString ();
		string recordPath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
		XmlElement root = doc.CreateElement ("SaveFile");
		// Only identifying attributes are written, with no computed values; the display name is
		// built from the h and b attributes.
		root.SetAttribute("FileName", "冷弯卷槽" + attributrs["h"].Value + "×" + attributrs["b"].Value);
		root.SetAttribute("Type", currentName);
		root.SetAttribute("TypeStr", m_typeStr);
		root.SetAttribute("SpriteStr", m_spriteStr);
		root.SetAttribute("Date", date);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild (root);
		doc.Save (recordPath);
		new AlertContainer ("该截面已收藏成功\n可在收藏栏中快速进入该截面");
	}
	
	//打开文件
	public void loadFile(string fileName)
	{
		if (fileName == string.Empty)
			return;
		
		new AlertContainer ("文件已加载成功");
		// Clearing the static name means the alert appears once per assignment, not on every later
		// scene load.
		SettingParas.fileName = string.Empty;
	}
	
	//元素初始化
	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection atts = node.Attributes;
		// These raw strings are overwritten moments later by the converted values in
		// propertyCalculate.
		items[1].value = atts ["h"].Value;
		items[2].value = atts ["b"].Value;
		items[3].value = atts ["a"].Value;
		items [4].value = atts ["t"].Value;
		double m = double.Parse (atts ["m"].Value);
		// m is divided by 0.785 and rounded to 3 places; for example, m = 7.85 gives A = 10.000.
		A = MathTools.Round (m / 0.785, 3);
		double h = double.Parse(atts["h"].Value);
		double Ix = double.Parse (atts ["Ix"].Value);
		ix = SectionCalculation.getRadiusOfInertia (Ix, A);
		// For example, Ix = 100 and h = 200 give Wx = 2 × 10 × 100 / 200 = 10.
		Wx = 2 * 10 * Ix / h;
		double Iy = double.Parse (atts ["Iy"].Value);
		iy = SectionCalculation.getRadiusOfInertia (Iy, A);
		double x0 = double.Parse (atts ["x0"].Value);
		double b = double.Parse (atts ["b"].Value);
		// For example, Iy = 40, x0 = 2 and b = 60 give Wymax = 20, and Wymin = 40 / (60 / 10 − 2)
		// = 10. Because these are doubles, a zero divisor gives infinity rather than an exception.
		Wymax = Iy / x0;
		Wymin = Iy / (b / 10 - x0);
		// For example, Iy = 40, A = 10 and x0 = 2 give Iy1 = 40 + 10 × 4 = 80.
		Iy1 = Iy + A * x0 * x0;
		items [8].setElementSpecialSize();
		items [12].setElementSpecialSize();
		items [15].setElementSpecialSize ();
		items [16].setElementSpecialSize();
		items [19].setElementSpecialSize();
		items [21].setElementSpecialSize();
		items [22].setElementSpecialSize();
		items [23].value = atts ["k"].Value;
		items [23].setElementSpecialSize();
		items [24].setElementSpecialSize();
		items [25].setElementSpecialSize();
		propertyCalculate ();
	}
	
	//截面特性计算
	private void propertyCalculate()
	{
		// Each value is re-read from the XML or the derived fields on every call and converted
		// using the unit argument and the current SettingParas units. Calling it repeatedly is
		// therefore harmless.
		items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs ["h"].Value), LengthUnit.mm), true);
		items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs ["b"].Value), LengthUnit.mm), true);
		items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs ["a"].Value), LengthUnit.mm), true);
		items[4].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs ["t"].Value), LengthUnit.mm), true);
		for(int i = 1; i <= 4; ++i)
		{
			// Items 1 to 4 share the section-size unit label.
			items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		}
		items[6].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
		// Labels add the power of length that matches the quantity: ² for area, ³ for items
		// converted with ConvertLength3, ^4 for ConvertLength4 and ^6 for ConvertLength6.
		items[6].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");	
		items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs["x0"].Value), LengthUnit.cm), true);
		items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
		items[12].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs ["Ix"].Value), LengthUnit.cm), true);
		items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
		items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
		items[14].value =MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
		items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
		items[15].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs ["Iy"].Value), LengthUnit.cm), true);
		items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);
		items[16].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
		items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wymax, LengthUnit.cm), true);
		items[17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
		items[18].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wymin, LengthUnit.cm), true);
		items[18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
		items[19].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy1, LengthUnit.cm), true);
		items[19].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[20].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(double.Parse(attributrs ["e0"].Value), LengthUnit.cm), true);
		items[20].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
		items[21].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs ["It"].Value), LengthUnit.cm), true);
		items[21].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[22].value = MathTools.RoundStr(UnitTools.ConvertLength6(double.Parse(attributrs ["Iw"].Value), LengthUnit.cm), true);
		items[22].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^6");
		items[24].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs ["Ww1"].Value), LengthUnit.cm), true);
		items[24].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[25].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributrs ["Ww2"].Value), LengthUnit.cm), true);
		items[25].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		// Mass is shown per metre, in the unit chosen in settings.
		items[8].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs ["m"].Value), MassUnit.kg), true);
		items[8].setUnitLbContent(UnitTools.MassUnitStr + "/m");
	}
}
