/*
 * Computes a pipe's weight per unit from outer diameter, wall thickness and density, and a total
 * weight from that value and a quantity. Start wires every input and most dropdowns to
 * unitMassCalculate, which reparses all fields on each call and writes the rounded unit weight
 * into item 9. calculateBtnClicked is gated by SettingParas.isSeniorAccount. It either passes that
 * unit weight and the quantity in item 12 to weightCalculateStr, or shows a coefficient text.
 * Dropdown callbacks show or hide the fields each mode reads. Save and load round-trip every item
 * as one Item element, in item order.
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


public class GameManager52 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,IClearCtrl,ISaveCtrl,ICalculateCtrl {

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

	void Start() {
		
		currentName = "52";

		Umeng.Analytics.Event("镀锌直缝电焊钢管");

		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();

		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);

		// Items 3 (custom density) and 6 (typed coefficient) start hidden. dropdowns1Changed and
		// dropdowns2Changed show them when the matching option is picked.
		items [3].setAvtive (false);
		items [6].setAvtive (false);
		items [9].setElementSpecialSize ();

		items [0].addListiner (inputsEnded);
		items [1].addListiner (inputsEnded);
		items [2].addListiner (dropdowns1Changed);
		items [3].addListiner (inputsEnded);
		items [4].addListiner (dropdowns2Changed);
		items [5].addListiner (dropdowns3Changed);
		// Item 11 only toggles the quantity field and does not recalculate.
		items [11].addListiner (dropdowns4Changed);
		items [6].addListiner (inputsEnded);

		// Runs before the popup is built. A non-empty SettingParas.fileName restores the saved
		// items.
		loadFile (SettingParas.fileName);

		popItems = PopContainerFactory.createPopItems ("Xmls/" + currentName);

		popItems [0].setElement (SettingParas.isShowUnit);
		popItems [0].addListiner (settingsToggles1Changed);

		popItems [1].setElement (SettingParas.Decimal + string.Empty);
		popItems [1].addListiner (settingsInputEnded);
	}

	public void returnBtnClicked() {
		MainManager.nodeID = currentName;
		SceneManager.LoadScene ("MainScene");
	}

	public void setInstructElements() {
	}

	public void calculateBtnClicked() {

		// Accounts without SettingParas.isSeniorAccount get a purchase window instead of a result.
		if (SettingParas.isSeniorAccount == false) {
			GameObject.Find ("GameManager").GetComponent<PurchaseManager> ().createCalculatePurchaseWindow ();
			return;
		}

		bool isOK = true;

		// Mode 1 of item 11 shows a coefficient text for the class (item 5 index + 1) and the
		// thickness instead of a total. Only a failed thickness parse alerts here, and the failed
		// value is passed as 0.
		if (items [11].selectedIndex == 1) {

			double c = 0;
			double outerDiameter;
			if (Double.TryParse (items [0].value, out outerDiameter) == false)
				isOK = false;
			double thickness;
			if (Double.TryParse (items [1].value, out thickness) == false) {
				isOK = false;
				new AlertContainer ("有参数格式错误，\n自动处理为0", false);
			}
			if (Double.TryParse (items [6].value, out c) == false)
				isOK = false;

			string contentStr = WeightCalculation.galvanizedStraightSteelPipeCStr (items[5].selectedIndex+1, thickness);

			resultLb.text = string.Empty;
			resultLb.DOText (contentStr, 1, false);

			return;
		}

		// Total mode sends the quantity in item 12 and the unit weight already shown in item 9 to
		// weightCalculateStr. Each failed parse counts as 0 and raises one shared alert.
		double inputValue;
		if (Double.TryParse (items [12].value, out inputValue) == false) {
			inputValue = 0;
			isOK = false;
		}

		double unitWeight;
		if (Double.TryParse (items [9].value, out unitWeight) == false) {
			unitWeight = 0;
			isOK = false;
		}

		if (isOK == false) {
			new AlertContainer ("有参数格式错误，\n自动处理为0", false);
		}

		string totalMassStr = WeightCalculation.weightCalculateStr (inputValue, unitWeight);
		resultLb.text = string.Empty;
		resultLb.DOText (totalMassStr, 1, false);
	}

	public void clearBtnClicked() {
		// Fades both the quantity field's label and the result label.
		items [12].objTransform.GetComponentInChildren<LabelCtrl> ().playFadeAnimation ();
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}

	//--------------------
	// 理论重量换算
	//--------------------

	private void unitMassCalculate() {

		double outerDiameter = 0;
		double thickness = 0;
		// Density comes from the preset for the index of item 2, unless the custom branch below
		// overrides it.
		double density = WeightCalculation.getDensity(items[2].selectedIndex);
		bool isOK = true;
		double c = 0;

		if (Double.TryParse (items[0].value, out outerDiameter) == false) {
			isOK = false;
		}
		if (Double.TryParse (items[1].value, out thickness) == false) {
			isOK = false;
		}
		// The typed coefficient in item 6 is read only when item 4 is not 0, which is when
		// dropdowns2Changed shows that field.
		if (items [4].selectedIndex != 0 && Double.TryParse (items[6].value, out c) == false) {
			isOK = false;
		}
		// Density index 4 means a custom density typed into item 3. A failed parse there leaves
		// density at 0 and the weight comes out as 0.
		if (items [2].selectedIndex == 4 && Double.TryParse (items[3].value, out density) == false) {
			isOK = false;
		}

		// The alert for wall thickness larger than outer diameter takes priority over the parse
		// alert. The calculation still goes on after either one.
		if (thickness > outerDiameter) {
			new AlertContainer ("壁厚应比外径小", true);
		} else if (isOK == false) {
			new AlertContainer ("有参数格式错误，\n自动处理为0", false);
		}

		double result = 0;
		// With item 4 at index 0, the library returns both the weight and the coefficient for the
		// class in item 5, and c is written into item 6. Otherwise the typed c scales the plain
		// pipe weight; for example, c = 1.02 on a plain weight of 10 gives 10.2.
		if (items [4].selectedIndex == 0) {
			result = WeightCalculation.galvanizedStraightSteelPipeWeightCalculate (out c, items [5].selectedIndex + 1,
				outerDiameter, thickness, density);
			items [6].value = MathTools.RoundStr (c, true);

		} else {
			result = c * WeightCalculation.steelPipeWeightCalculate (outerDiameter, thickness, density);
		}
		items[9].value = MathTools.RoundStr (result, false);
	}

	//--------------------
	//　输入回调
	//--------------------

	private void inputsEnded(string value) {
		unitMassCalculate ();
	}

	private void dropdowns1Changed(int value) {
		if (value == 4) {
			items [3].setAvtive (true);
		} else {
			items [3].setAvtive (false);
		}
		unitMassCalculate ();
	}

	private void dropdowns2Changed(int value) {
		if (value == 0) {
			items [5].setAvtive (true);
			items [6].setAvtive (false);
		} else {
			items [5].setAvtive (false);
			items [6].setAvtive (true);
		}
		unitMassCalculate ();
	}

	private void dropdowns3Changed(int value) {
		unitMassCalculate ();
	}

	/// <summary>
	/// Index 0 shows the quantity field used by the total-weight mode; any other index hides it.
	/// </summary>
	private void dropdowns4Changed(int value) {
		if (value == 0) {
			items [12].gameObject.SetActive (true);
		} else {
			items [12].gameObject.SetActive (false);
		}
	}

	//--------------------
	// 设置回调
	//--------------------

	private void settingsToggles1Changed(bool value) {
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items) {
			item.setUnitLbActive(value);
		}
		new AlertContainer ("参数设置成功", false);
	}

	private void settingsInputEnded(string valueStr) {
		int decimalCount = 0;
		// Non-numeric input is ignored silently. Values outside 0–10 raise an alert and restore
		// the stored count. No recalculation follows, so the shown unit weight keeps its old
		// formatting until the next input.
		if (Int32.TryParse (valueStr, out decimalCount)) {
			if (decimalCount >= 0 && decimalCount <= 10) {
				SettingParas.Decimal = decimalCount;
				new AlertContainer ("参数设置成功", false);
			} else {
				new AlertContainer ("小数位限制在0~10", true);
				popItems[1].setElement (SettingParas.Decimal + string.Empty);
			}
		}
	}

	//--------------------
	// 保存读取回调
	//--------------------

	public void saveFile(string fileName) {

		XmlDocument xmlDoc = new XmlDocument ();
		string fileTimeStr = DateTime.Now.ToFileTime ().ToString ();
		// The path is built from the section name and the current file time, so every save adds a
		// new file.
		string filePathStr = Application.persistentDataPath + "//" + currentName + "." + fileTimeStr + ".xml";

		XmlElement root = xmlDoc.CreateElement ("SaveFile");
		// The display name joins items 0 and 1 (outer diameter and thickness).
		root.SetAttribute ("FileName", "镀锌电焊Φ" + items [0].value + "×" + items [1].value);
		root.SetAttribute ("Type", currentName);
		root.SetAttribute ("TypeStr", this.m_typeStr);
		root.SetAttribute ("SpriteStr", this.m_spriteStr);
		root.SetAttribute ("Date", fileTimeStr);

		xmlDoc.AppendChild (root);

		// One Item element is written per widget, in array order, which is the order loadFile
		// applies them in.
		foreach (GameItem item in items) {
			XmlElement itemEle = xmlDoc.CreateElement ("Item");
			root.AppendChild (item.saveXmlElement (itemEle));
		}

		xmlDoc.Save (filePathStr);
		new AlertContainer ("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
	}
	public void loadFile(string fileName) {

		if (fileName == string.Empty) {
			return;
		}
		XmlDocument xmlDoc = new XmlDocument ();
		// fileName is appended with no separator, so it must begin with one.
		string filePathStr = Application.persistentDataPath + fileName;
		xmlDoc.Load (filePathStr);

		XmlNodeList nodeList = xmlDoc.SelectSingleNode ("SaveFile").ChildNodes;
		int count = nodeList.Count;
		// Child nodes are applied to items by position. A file with more children than items would
		// run past the end of the array.
		for (int i = 0; i < count; i++) {
			items [i].loadXmlNode (nodeList[i]);
		}
		// Clearing SettingParas.fileName makes the restore happen only once.
		SettingParas.fileName = string.Empty;
		new AlertContainer ("文件已加载成功", false);
	}
}
