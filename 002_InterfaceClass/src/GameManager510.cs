/*
 * Shows the derived section properties of one steel pipe record and lets the user change display
 * units and decimal places. Start builds the item widgets from the scene XML and fills them
 * through loadGameItems from GameManagerHelper.node. It then wires the settings popup.
 * loadGameItems parses diameter, thickness, length and mass into D, t, L and m, and derives A, I,
 * i and W once. propertyCalculate only converts and formats those cached fields, so each unit or
 * decimal callback calls it again to refresh the labels. Saving writes a small XML bookmark to
 * persistent storage.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Algorithm;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using InterfaceClass;


public class GameManager510 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,IClearCtrl,ISaveCtrl,ICalculateCtrl {

	/// <summary>
	/// Widgets built from the XML layout and addressed by fixed index. The layout must therefore
	/// supply at least 19 items.
	/// </summary>
	private GameItem[] items;
	private PopContainerItem[] popItems;
	private Text resultLb;

	private string currentName;
	private string m_typeStr;
	public string typeStr {
		get{ return m_typeStr;}
		set { m_typeStr = value;}
	}

	private string m_spriteStr;
	public string spriteStr {
		get{ return m_spriteStr;}
		set { m_spriteStr = value;}
	}

	/// <summary>
	/// Values cached by loadGameItems and never changed by unit switches. propertyCalculate passes
	/// D, t and L with LengthUnit.mm, passes A, I, i and W with LengthUnit.cm, and passes m with
	/// MassUnit.kg.
	/// </summary>
	private double D;
	private double t;
	private double L;
	private double m;
	private double A;
	private double i;
	private double I;
	private double W;

	void Start() {
		
		currentName = "510";

		// Records an analytics event keyed by the section name.
		Umeng.Analytics.Event("510");

		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();

		// The widgets must exist before loadGameItems, which writes into them by index.
		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);

		loadGameItems (GameManagerHelper.node);
		// loadFile returns at once when SettingParas.fileName is empty.
		loadFile (SettingParas.fileName);
		items [9].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²" );
		items [13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4" );
		items [14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4" );
		items [15].setUnitLbContent(UnitTools.SectionPropertyUnitStr );
		items [16].setUnitLbContent(UnitTools.SectionPropertyUnitStr );
		items [17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³" );
		items [18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³" );
		items [10].setUnitLbContent(UnitTools.MassUnitStr);

		// The popup controls map in order to the unit toggle, the decimal count, then the size,
		// area, property and mass unit dropdowns. Enums are cast to int as dropdown indices and
		// cast back in the callbacks.
		popItems = PopContainerFactory.createPopItems ("Xmls/" + currentName);

		popItems [0].setElement (SettingParas.isShowUnit);
		popItems [0].addListiner (settingsToggles1Changed);

		popItems [1].setElement (SettingParas.Decimal + string.Empty);
		popItems [1].addListiner (settingsInputEnded);

		popItems [2].setElement ((int)SettingParas.sizeUnit);
		popItems [2].addListiner (settingsDropdowns1Changed);

		popItems [3].setElement ((int)SettingParas.areaUnit);
		popItems [3].addListiner (settingsDropdowns2Changed);

		popItems [4].setElement ((int)SettingParas.propertyUnit);
		popItems [4].addListiner (settingsDropdowns3Changed);

		popItems [5].setElement ((int)SettingParas.massUnit);
		popItems [5].addListiner (settingsDropdowns4Changed);
	}

	public void returnBtnClicked() {
		MainManager.nodeID = currentName;
		SceneManager.LoadScene ("MainScene");
	}

	public void setInstructElements() {
	}

	public void calculateBtnClicked() {

		// The button only tweens a fixed message meaning "no calculation content". Clearing the
		// text first makes the tween type it from empty.
		string contentStr = "无计算内容";

		resultLb.text = string.Empty;
		resultLb.DOText (contentStr, 1, true);
	}
	public void clearBtnClicked() {
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}

	//--------------------
	// 从节点加载数据
	//--------------------
	private void loadGameItems(XmlNode node) {

		XmlAttributeCollection attributeCollection = node.Attributes;

		// Expects the attributes type, name, size, mat and m. The collection indexer returns null
		// for a missing attribute, and .Value then throws.
		items[0].value = attributeCollection["type"].Value;
		items[1].value = attributeCollection["name"].Value;
		// The size string is cut at fixed positions: characters 1–2 give D, 4–6 give t, and L
		// starts at character 8. A value exactly 11 characters long takes three characters for L.
		// Any other length takes four, so it must be at least 12 characters or Substring throws.
		// For example, a 12-character size takes L from characters 8–11.
		items[4].value = attributeCollection["size"].Value.Substring(1,2);
		items[5].value = attributeCollection["size"].Value.Substring(4,3);
		if (attributeCollection["size"].Value.Length == 11) {
			items[6].value = attributeCollection["size"].Value.Substring(8,3);
		} else {
			items[6].value = attributeCollection["size"].Value.Substring(8,4);
		}
		items[8].value = attributeCollection["mat"].Value;
		items[10].value = attributeCollection["m"].Value;

		// TryParse sets the field to 0 on failure, so a malformed part yields zeros in the derived
		// properties without any alert.
		Double.TryParse (attributeCollection ["size"].Value.Substring (1, 2), out D);
		Double.TryParse (attributeCollection ["size"].Value.Substring (4, 3), out t);
		if (attributeCollection["size"].Value.Length == 11) {
			Double.TryParse (attributeCollection ["size"].Value.Substring (8, 3), out L);
		} else {
			Double.TryParse (attributeCollection ["size"].Value.Substring (8, 4), out L);
		}
		Double.TryParse (attributeCollection ["m"].Value, out m);

		A = SectionCalculation.steelPipeACalculate (D, t);

		I = SectionCalculation.steelPipeICalculate (D, t);
		// Radius of gyration i = √(I/A). With A = 0, double division gives NaN or infinity rather
		// than throwing.
		i = Math.Sqrt(I / A);
		W = SectionCalculation.steelPipeWCalculate (D, t);

		items [13].setElementSpecialSize ();
		items [14].setElementSpecialSize ();

		// Formats the freshly derived values into the widgets.
		propertyCalculate ();
	}

	//--------------------
	// 截面计算
	//--------------------
	private void propertyCalculate() {

		// Each value is converted from its cached unit to the display unit that UnitTools
		// resolves. Re-running this method is how unit and decimal changes reach the labels.
		items[4].value =MathTools.RoundStr(UnitTools.ConvertLength(D, LengthUnit.mm),true);
		items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(t, LengthUnit.mm),true);
		items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(L, LengthUnit.mm),true);

		items[9].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm),true);
		items[10].value = MathTools.RoundStr(UnitTools.ConvertMass(m, MassUnit.kg),true);

		// Items 13 and 14 both show I, items 15 and 16 both show i, and items 17 and 18 both show
		// W.
		items[13].value = MathTools.RoundStr(UnitTools.ConvertLength4(I, LengthUnit.cm),true);
		items[14].value = MathTools.RoundStr(UnitTools.ConvertLength4(I, LengthUnit.cm),true);
		items[15].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(i, LengthUnit.cm),true);
		items[16].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(i, LengthUnit.cm),true);
		items[17].value = MathTools.RoundStr(UnitTools.ConvertLength3(W, LengthUnit.cm),true);
		items[18].value = MathTools.RoundStr(UnitTools.ConvertLength3(W, LengthUnit.cm),true);

		// Unit labels are rewritten on each pass because the unit strings follow the current
		// settings.
		items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		items[5].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		items[6].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		items [9].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²" );
		items [13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4" );
		items [14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4" );
		items [15].setUnitLbContent(UnitTools.SectionPropertyUnitStr );
		items [16].setUnitLbContent(UnitTools.SectionPropertyUnitStr );
		items [17].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³" );
		items [18].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³" );
		items [10].setUnitLbContent(UnitTools.MassUnitStr);
	}

	//--------------------
	// 设置回调
	//--------------------

	private void settingsToggles1Changed(bool value) {
		// Stores the choice in SettingParas and shows or hides the unit label of every item.
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items) {
			item.setUnitLbActive(value);
		}
		new AlertContainer ("参数设置成功", false);
	}

	private void settingsInputEnded(string valueStr) {
		int decimalCount = 0;
		// Non-numeric input is ignored with no alert. An in-range count is stored and the labels
		// are reformatted. A count outside 0–10 raises an alert and puts the stored count back
		// into the field.
		if (Int32.TryParse (valueStr, out decimalCount)) {
			if (decimalCount >= 0 && decimalCount <= 10) {
				SettingParas.Decimal = decimalCount;
				propertyCalculate ();
				new AlertContainer ("参数设置成功", false);
			} else {
				new AlertContainer ("小数位限制在0~10", true);
				popItems[1].setElement (SettingParas.Decimal + string.Empty);
			}
		}
	}

	private void settingsDropdowns1Changed(int value) {
		// The dropdown index is cast straight to LengthUnit, so the option order must match the
		// enum order.
		SettingParas.sizeUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功\n截面尺寸单位已切换", false);
	}

	private void settingsDropdowns2Changed(int value) {
		SettingParas.areaUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功", false);
	}

	private void settingsDropdowns3Changed(int value) {
		SettingParas.propertyUnit = (LengthUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功", false);
	}

	private void settingsDropdowns4Changed(int value) {
		SettingParas.massUnit = (MassUnit)value;
		propertyCalculate ();
		new AlertContainer ("参数设置成功", false);
	}

	//--------------------
	// 保存读取回调
	//--------------------

	public void saveFile(string fileName) {

		XmlDocument xmlDoc = new XmlDocument ();
		string fileTimeStr = DateTime.Now.ToFileTime ().ToString ();
		string filePathStr = Application.persistentDataPath + "//" + currentName + "." + fileTimeStr + ".xml";

		XmlElement root = xmlDoc.CreateElement ("SaveFile");
		root.SetAttribute ("FileName", items [0].value);
		root.SetAttribute ("Type", currentName);
		root.SetAttribute ("TypeStr", this.m_typeStr);
		root.SetAttribute ("SpriteStr", this.m_spriteStr);
		root.SetAttribute ("Date", fileTimeStr);
		// The bookmark holds only root attributes, including GameManagerHelper.NodeIndex; no item
		// values are written.
		root.SetAttribute ("NodeIndex", GameManagerHelper.NodeIndex.ToString ());

		xmlDoc.AppendChild (root);
		xmlDoc.Save (filePathStr);
		new AlertContainer ("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
	}
	public void loadFile(string fileName) {

		// An empty name means no pending load. Otherwise the alert is shown and
		// SettingParas.fileName is cleared, so the pending load is consumed only once.
		if (fileName == string.Empty) {
			return;
		}
		new AlertContainer ("文件已加载成功",false);
		SettingParas.fileName = string.Empty;
	}
}
