/*
 * Drives the scene for section "75". Start builds the input and display items from the Xmls/75
 * layout, fills them from the shared XmlNode held in GameManagerHelper, and wires the mode
 * dropdown and the settings pop-up. loadGameItems derives the area A, the distance y2 and the
 * radius of inertia i once and keeps them in fields. propertyCalculate then rereads the raw
 * attributes and those fields to redraw every value in the current units, and each settings
 * handler calls it again. calculateBtnClicked uses the same node and fields to turn one typed
 * value into a weight, slenderness or shifted moment of inertia.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using InterfaceClass;
using Algorithm;
using Umeng;
using DG.Tweening;

public class GameManager75 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl ,ICalculateCtrl,IClearCtrl
{
	/// <summary>
	/// Backed by the static GameManagerHelper.node, so this scene reads whichever section was
	/// stored there; attributrs throws a NullReferenceException if that node is unset.
	/// </summary>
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
	/// Area derived from the mass attribute m in loadGameItems, used for display, the radius of
	/// inertia and the moment shift.
	/// </summary>
	private double A;
	/// <summary>
	/// Height AH in cm minus attribute c; set in loadGameItems and shown in item 17.
	/// </summary>
	private double y2;
	private double i;
	// Use this for initialization
	private void Start ()
	{
		Analytics.Event("热轧轻轨");
		currentName = "75";

		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();
		// loadFile runs before the items exist; it only shows an alert and clears the pending
		// name, so it needs no item.
		loadFile (SettingParas.fileName);
		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);
		// Must follow createGameScene, because it writes into the items array; the indices used
		// here and below follow the Xmls/75 layout.
		loadGameItems (GameManagerHelper.node);
		// Item 22 chooses the calculation mode, and item 23 (axis choice) stays hidden until a
		// mode other than weight is picked.
		items [22].addListiner (dropdowns1Changed);
		items [23].setAvtive (false);
		popItems = PopContainerFactory.createPopItems ("Xmls/" + currentName);
		// Each pop item is seeded from the current SettingParas value, then given a handler that
		// writes the new value back and redraws.
		popItems [0].setElement(SettingParas.isShowUnit);
		popItems [0].addListiner (settingsToggles1Changed);

		popItems [1].setElement (SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);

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
		// Item 24 is the single numeric input; its caption, symbol and unit follow the mode, so
		// calculateBtnClicked reads it as length, effective length or shift distance.
		GameInput2 input = items [24]as GameInput2;
		if (index == 0) {
			items [23].setAvtive (false);
			input.label1.text = "长度";
			input.titleLb.text = "L";
			input.label2.text = "m";
		} else if (index == 1) {
			items [23].setAvtive (true);
			input.label1.text = "计算长度";
			input.titleLb.text = "Lo";
			input.label2.text = "m";
		} else {
			items [23].setAvtive (true);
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
		// Accounts without the senior flag get the purchase window and no result.
		if (!SettingParas.isSeniorAccount) {
			GameObject.Find ("GameManager").GetComponent<PurchaseManager> ().createCalculatePurchaseWindow ();
			return;
		}

		string result = string.Empty;
		double inputValue = 0;
		// If the input does not parse, inputValue stays 0 and the calculation runs with zero.
		double.TryParse (items [24].value, out inputValue);
		// Mode 0 passes the length and the m attribute to WeightCalculation; modes 1 and 2 read
		// the axis from item 23, offset by one so the first entry is axis 1.
		switch (items [22].selectedIndex) {
		case 0:
			result = WeightCalculation.weightCalculateStr (inputValue, double.Parse (attributrs ["m"].Value));
			break;
		case 1:
			int slendernessAxis = items [23].selectedIndex + 1;

			// The same field i is passed whichever axis is chosen, because this section is read
			// with only one inertia attribute, I.
			result = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis,inputValue,  i);
			break;
		case 2:
			int shiftAxis = items [23].selectedIndex + 1;

			result = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["I"].Value),A,inputValue);
			break;
		}
		// Emptying the label first lets DOText animate the new string in over one second from
		// blank.
		resultLb.text = string.Empty;
		resultLb.DOText (result, 1);
	}


	public void clearBtnClicked ()
	{
		// Clearing only plays the LabelCtrl fades on the input's child label and the result label;
		// no fields here change.
		items [24].objTransform.GetComponentInChildren<LabelCtrl> ().playFadeAnimation ();
		resultLb.GetComponent<LabelCtrl> ().playFadeAnimation2 ();
	}





	private void settingsToggles1Changed(bool value)
	{
		SettingParas.isShowUnit = value;
		// Applies the unit-label visibility to every item in the scene.
		foreach (var item in items) {
			item.setUnitLbActive (value);
		}
		new AlertContainer ("参数设置成功",false);
	}

	private void settingsInputEnded(string valueStr)
	{
		int decimalCount = 0;
		// Text that is not an integer is ignored with no alert. An integer outside 0 to 10, such
		// as 12, shows an error and puts the old Decimal back in the field.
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
		// The dropdown index is cast straight to the enum, so the list order must match
		// LengthUnit.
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
		// The name is built from the scene id and the current file time, so each save makes a new
		// file under persistentDataPath.
		string filename = Application.persistentDataPath+"//"+currentName+"."+saveTime+".xml";
		XmlElement root =xmldoc.CreateElement("SaveFile"); 
		// Only identifying metadata is written: the display name with item 0, the scene id, the
		// type and sprite strings, the time and NodeIndex. No section values are stored.
		root.SetAttribute("FileName","轻轨"+items[0].value); 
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
		
		// An empty name means nothing is pending. Otherwise the alert shows and the shared name is
		// cleared, so the next scene start does not repeat it.
		if (fileName == string.Empty) {
			return;
		}
		new AlertContainer ("文件已加载成功",false);
		SettingParas.fileName = string.Empty;
	}

	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection attrs = node.Attributes;
		// Items 3 to 9 get raw attribute text here; propertyCalculate below overwrites them with
		// converted values.
		items [0].value = attrs ["Type"].Value;

		items [3].value = attrs ["AH"].Value;
		items [4].value =attrs ["B"].Value;
		items [5].value = attrs ["C"].Value;
		items [6].value = attrs ["D"].Value;
		items [7].value = attrs ["E"].Value;
		items [8].value = attrs ["F"].Value;
		items [9].value = attrs ["t"].Value;

		double m = double.Parse (attrs ["m"].Value);
		// Area is mass divided by 0.785, rounded to 3 places; for example, m = 15.7 gives A = 20.
		A =MathTools.Round ( m/0.785,3);
		double c = double.Parse(attrs ["c"].Value);
		double AH = double.Parse (attrs ["AH"].Value);
		// AH is divided by 10 to match c, which propertyCalculate treats as cm while it treats AH
		// as mm; AH = 80 and c = 3.5 give y2 = 4.5.
		y2 = AH / 10.0 - c;
		double Ix = double.Parse(attrs ["I"].Value);
		// Computed once here and reused by both calculateBtnClicked and propertyCalculate.
		i = SectionCalculation.getRadiusOfInertia (Ix, A);
		items [13].setElementSpecialSize ();
		items [18].setElementSpecialSize ();
		propertyCalculate ();
	}

	private void propertyCalculate()
	{
		// Each call rereads the raw attributes and converts them from their stored unit (mm for
		// dimensions, cm for the rest) into the current setting, so repeated calls never compound
		// conversions.
		items [3].value = MathTools.RoundStr(UnitTools.ConvertLength (double.Parse (attributrs ["AH"].Value),LengthUnit.mm),true);
		items [4].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["B"].Value),LengthUnit.mm),true);
		items [5].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["C"].Value),LengthUnit.mm),true);
		items [6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse (attributrs ["D"].Value),LengthUnit.mm),true);
		items [7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse (attributrs ["E"].Value),LengthUnit.mm),true);
		items [8].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["F"].Value),LengthUnit.mm),true);
		items [9].value =MathTools.RoundStr( UnitTools.ConvertLength(double.Parse (attributrs ["t"].Value),LengthUnit.mm),true);
		// This loop variable hides the field i only inside the loop; item 20 below reads the
		// field.
		for (int i = 3; i <= 9; i++) {
			items [i].setUnitLbContent (UnitTools.SectionSizeUnitStr);
		}

		// ConvertLength2, ConvertLength3 and ConvertLength4 pair with the squared, cubed and
		// fourth-power unit suffixes set beside them.
		items [11].value = MathTools.RoundStr(UnitTools.ConvertLength2(A,LengthUnit.cm),true);
		items [11].setUnitLbContent (UnitTools.SectionAreaUnitStr + "²");

		items [16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit (double.Parse (attributrs ["c"].Value),LengthUnit.cm),true);
		items [16].setUnitLbContent (UnitTools.SectionPropertyUnitStr);

		items [17].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit (y2,LengthUnit.cm),true);
		items [17].setUnitLbContent (UnitTools.SectionPropertyUnitStr);

		items [18].value = MathTools.RoundStr(UnitTools.ConvertLength4 (double.Parse (attributrs ["I"].Value),LengthUnit.cm),true);
		items [18].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "^4");

		items [19].value = MathTools.RoundStr(UnitTools.ConvertLength3 (double.Parse (attributrs ["W"].Value),LengthUnit.cm),true);
		items [19].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");

		items [20].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit (i,LengthUnit.cm),true);
		items [20].setUnitLbContent (UnitTools.SectionPropertyUnitStr);

		// Mass per metre is converted from kg and labelled with the mass unit plus "/m".
		items [13].value = MathTools.RoundStr(UnitTools.ConvertMass (double.Parse (attributrs ["m"].Value),MassUnit.kg),true);
		items [13].setUnitLbContent (UnitTools.MassUnitStr + "/m");


	}


}
