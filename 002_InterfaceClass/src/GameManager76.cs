/*
 * Runs the scene for section "76" in the same pattern as GameManager75: Start builds items from
 * Xmls/76, fills them from the shared XmlNode and wires the mode dropdown and the settings pop-up.
 * This section has separate Ix and Iy attributes. loadGameItems therefore derives the area A, the
 * distance y2 and three section moduli, and calculateBtnClicked picks Ix or Iy by the chosen axis.
 * propertyCalculate redraws every value from the raw attributes and those fields whenever a unit
 * or decimal setting changes.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using InterfaceClass;
using Algorithm;
using Umeng;
using DG.Tweening;

public class GameManager76 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IClearCtrl
{
	private XmlNode node{ get {return GameManagerHelper.node;} set{ GameManagerHelper.node = value;} }
	private XmlAttributeCollection attributrs{ get {return node.Attributes;}}
	private GameItem[] items;
	private PopContainerItem[] popItems;
	private Text resultLb;
	private string currentName;
	private string m_typeStr;
	public string typeStr{
		get { return m_typeStr; }
		set {m_typeStr = value;	}
	}
	private string m_spriteStr;
	public string spriteStr{
		get { return m_spriteStr; }
		set {m_spriteStr = value;	}
	}
	/// <summary>
	/// A comes from mass m; y2 is height h in cm minus y1; W1 and W2 are Ix over y1 and y2; Wy is
	/// twice Iy over width B in cm.
	/// </summary>
	private double A;
	private double y2;
	private double W1;
	private double W2;
	private double Wy;
	// Use this for initialization
	private void Start ()
	{
		Analytics.Event("起重机用钢轨");
		currentName = "76";

		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();
		loadFile (SettingParas.fileName);
		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);
		loadGameItems (GameManagerHelper.node);
		// Item 21 picks the mode, item 22 the axis (hidden for weight), and item 23 holds the
		// numeric input.
		items [21].addListiner (dropdowns1Changed);
		items [22].setAvtive (false);
		popItems =PopContainerFactory.createPopItems ("Xmls/" + currentName);
		popItems [0].setElement(SettingParas.isShowUnit);
		popItems [0].addListiner (settingsToggles1Changed);

		popItems [1].setElement (SettingParas.Decimal + string.Empty);
		popItems [1].addListiner(settingsInputEnded);

		popItems [2].setElement ((int)SettingParas.sizeUnit);
		popItems [2].addListiner (settingsDropdowns1Changed);

		popItems [3].setElement ((int)SettingParas.areaUnit);
		popItems [3].addListiner (settingsDropdowns2Changed);

		popItems [4].setElement ((int)SettingParas.propertyUnit);
		popItems [4].addListiner (settingsDropdowns3Changed);

		popItems [5].setElement ((int)SettingParas.massUnit);
		popItems [5].addListiner (settingsDropdowns4Changed);
	}


	public void returnBtnClicked ()
	{
		MainManager.nodeID = currentName;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MainScene");
	}


	private void dropdowns1Changed (int index)
	{
		// Relabels the input so the same number is read as length, effective length or shift
		// distance.
		GameInput2 input = items [23]as GameInput2;
		if (index == 0) {
			items [22].setAvtive (false);
			input.label1.text = "长度";
			input.titleLb.text = "L";
			input.label2.text = "m";
		} else if (index == 1) {
			items [22].setAvtive (true);
			input.label1.text = "计算长度";
			input.titleLb.text = "Lo";
			input.label2.text = "m";
		} else {
			// Indices other than 0 and 1 land here, asking for a distance in cm.
			items [22].setAvtive (true);
			input.label1.text = "平移距离";
			input.titleLb.text = "c";
			input.label2.text = "cm";
		}
	}

	public void setInstructElements ()
	{

	}

	public void calculateBtnClicked ()
	{
		// Accounts without the senior flag see the purchase window instead of a result.
		if (!SettingParas.isSeniorAccount) {
			GameObject.Find ("GameManager").GetComponent<PurchaseManager> ().createCalculatePurchaseWindow ();
			return;
		}

		string result = string.Empty;
		double inputValue = 0;
		// If the input does not parse, inputValue stays 0 and the calculation runs with zero.
		double.TryParse (items [23].value, out inputValue);
		switch (items [21].selectedIndex) {
		case 0:
			result = WeightCalculation.weightCalculateStr (inputValue, double.Parse (attributrs ["m"].Value));
			break;
		case 1:
			int slendernessAxis = items [22].selectedIndex + 1;
			// Axis 1 uses Ix and any other axis uses Iy, with radius sqrt(I / A); for example, Ix
			// = 720 and A = 20 give 6.
			if (slendernessAxis == 1) {
				double Ix = double.Parse (attributrs ["Ix"].Value);
				result = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, Math.Sqrt (Ix / A));
			} else {
				double Iy = double.Parse (attributrs ["Iy"].Value);
				result = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, Math.Sqrt (Iy / A));
			}
			break;
		case 2:
			// Applies the same axis rule to choose Ix or Iy, passed with area A and the typed
			// distance.
			int shiftAxis = items [22].selectedIndex + 1;
			if (shiftAxis == 1) {
				result = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Ix"].Value), A, inputValue);
			} else {
				result = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Iy"].Value), A, inputValue);
			}
			break;
		}
		// Emptying the label first lets DOText type the result in over one second.
		resultLb.text = string.Empty;
		resultLb.DOText (result, 1);
	}


	public void clearBtnClicked ()
	{
		// Only fades the input's child label and the result label; the fields keep their values.
		items [23].objTransform.GetComponentInChildren<LabelCtrl> ().playFadeAnimation ();
		resultLb.GetComponent<LabelCtrl> ().playFadeAnimation2 ();
	}





	private void settingsToggles1Changed(bool value)
	{
		SettingParas.isShowUnit = value;
		foreach (var item in items) {
			item.setUnitLbActive (value);
		}
		new AlertContainer ("参数设置成功",false);
	}

	private void settingsInputEnded(string valueStr)
	{
		int decimalCount = 0;
		// Non-integer text is ignored silently; an out-of-range integer shows an error and
		// restores the previous Decimal in the field.
		if (int.TryParse (valueStr, out decimalCount)) {
			if (decimalCount >= 0 && decimalCount <= 10) {
				SettingParas.Decimal = decimalCount;
				propertyCalculate ();
				new AlertContainer ("参数设置成功\n显示结果为"+SettingParas.Decimal+"位小数",false);
			} else {
				new AlertContainer ("小数位限制在0~10",true);
				popItems [1].setElement(string.Empty + SettingParas.Decimal);
			}

		} 
	}

	private void settingsDropdowns1Changed(int value)
	{
		// The index is cast directly to LengthUnit, so the dropdown order must match the enum.
		SettingParas.sizeUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功\n截面尺寸单位已切换",false);
	}

	private void settingsDropdowns2Changed(int value)
	{
		SettingParas.areaUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功",false);
	}

	private void settingsDropdowns3Changed(int value)
	{
		SettingParas.propertyUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功",false);
	}

	private void settingsDropdowns4Changed(int value)
	{
		SettingParas.massUnit = (MassUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功",false);
	}

	public void saveFile(string fileName)
	{

		XmlDocument xmldoc = new XmlDocument();
		string saveTime = DateTime.Now.ToFileTime ().ToString ();
		// A new file per save, named from the scene id and the current file time.
		string filename = Application.persistentDataPath+"//"+currentName+"."+saveTime+".xml";
		XmlElement root =xmldoc.CreateElement("SaveFile"); 
		// Stores only identifying metadata and NodeIndex, not the section's values.
		root.SetAttribute("FileName","起重机钢轨"+items[0].value); 
		root.SetAttribute("Type",currentName);
		root.SetAttribute("TypeStr",m_typeStr);
		root.SetAttribute("SpriteStr",m_spriteStr);
		root.SetAttribute("Date",saveTime);
		root.SetAttribute("NodeIndex",GameManagerHelper.NodeIndex.ToString());
		xmldoc.AppendChild(root); 

		xmldoc.Save(filename);
		new AlertContainer ("该截面已收藏成功\n可在收藏栏中快速进入该截面",false);
	}

	public void loadFile(string fileName)
	{

		// When a name is pending, this shows the alert and clears the shared name so it is not
		// shown again.
		if (fileName == string.Empty) {
			return;
		}
		new AlertContainer ("文件已加载成功",false);
		SettingParas.fileName = string.Empty;
	}

	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection attrs = node.Attributes;
		items [0].value = attrs ["Type"].Value;

		// Raw text is written here first; propertyCalculate replaces it with converted values.
		items [3].value = attrs ["h"].Value;
		items [4].value =attrs ["B"].Value;
		items [5].value = attrs ["b"].Value;
		items [6].value = attrs ["tw"].Value;

		double m = double.Parse (attrs ["m"].Value);
		A =MathTools.Round ( m/0.785,3);
		// h and B are divided by 10 to match y1, Ix and Iy, which propertyCalculate converts from
		// cm, while h and B are converted from mm.
		double h = double.Parse (attrs ["h"].Value)/10.0;
		double B = double.Parse (attrs ["B"].Value)/10.0;
		double y1 = double.Parse(attrs["y1"].Value);
		// For h = 120 and y1 = 5, h becomes 12 and y2 = 7; with Ix = 700, W1 = 140 and W2 = 100. A
		// zero y1, y2 or B gives infinity, since these are double divisions.
		y2 = h-y1 ;
		double Ix = double.Parse(attrs["Ix"].Value);
		W1 = Ix/y1;
		W2 = Ix/y2 ;
		double Iy = double.Parse(attrs["Iy"].Value);
		// For Iy = 300 and B = 60, B becomes 6 and Wy = 100.
		Wy = 2*Iy/B ;
		items [10].setElementSpecialSize ();
		items [15].setElementSpecialSize ();
		items [18].setElementSpecialSize ();
		propertyCalculate ();
	}

	private void propertyCalculate()
	{
		// Rereads the raw attributes on each call, so unit changes never compound.
		items [3].value =  MathTools.RoundStr(UnitTools.ConvertLength (double.Parse (attributrs ["h"].Value),LengthUnit.mm),true);
		items [4].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["B"].Value),LengthUnit.mm),true);
		items [5].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["b"].Value),LengthUnit.mm),true);
		items [6].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["tw"].Value),LengthUnit.mm),true);
		for (int i = 3; i <= 6; i++) {
			items [i].setUnitLbContent (UnitTools.SectionSizeUnitStr);

			items [8].value = MathTools.RoundStr(UnitTools.ConvertLength2(A,LengthUnit.cm),true);
			items [8].setUnitLbContent (UnitTools.SectionAreaUnitStr + "²");
		}





		// y1 and y2 are both shown in the property length unit.
		items [13].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit (double.Parse (attributrs ["y1"].Value),LengthUnit.cm),true);
		items [13].setUnitLbContent (UnitTools.SectionPropertyUnitStr);

		items [14].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit (y2,LengthUnit.cm),true);
		items [14].setUnitLbContent (UnitTools.SectionPropertyUnitStr);

		items [15].value = MathTools.RoundStr(UnitTools.ConvertLength4 (double.Parse (attributrs ["Ix"].Value),LengthUnit.cm),true);
		items [15].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "^4");

		// The moduli use ConvertLength3 with the cubed unit suffix, and the inertias use
		// ConvertLength4 with the fourth-power suffix.
		items [16].value = MathTools.RoundStr(UnitTools.ConvertLength3 (W1,LengthUnit.cm),true);
		items [16].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");

		items [17].value = MathTools.RoundStr(UnitTools.ConvertLength3 (W2,LengthUnit.cm),true);
		items [17].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");

		items [18].value = MathTools.RoundStr(UnitTools.ConvertLength4 (double.Parse (attributrs ["Iy"].Value),LengthUnit.cm),true);
		items [18].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "^4");

		items [19].value = MathTools.RoundStr(UnitTools.ConvertLength3 (Wy,LengthUnit.cm),true);
		items [19].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");

		// Mass per metre is converted from kg and labelled with the mass unit plus "/m".
		items [10].value = MathTools.RoundStr(UnitTools.ConvertMass (double.Parse (attributrs ["m"].Value),MassUnit.kg),true);
		items [10].setUnitLbContent (UnitTools.MassUnitStr + "/m");


	}


}
