/*
 * Computes the weight per unit of a pipe from outer diameter, wall thickness and density, plus a
 * total weight for a quantity. Every input and the density and coefficient-mode dropdowns call
 * unitMassCalculate. It reparses all fields, derives the coefficient in item 5 when item 4 is at
 * index 0, and writes the rounded unit weight into item 8. calculateBtnClicked works only when
 * SettingParas.isSeniorAccount is set. It either passes that unit weight and the quantity in item
 * 11 to weightCalculateStr, or shows a coefficient text for the thickness. Saved files hold one
 * Item element per widget, in order, and loadFile restores them by position.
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


public class GameManager53 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,IClearCtrl,ISaveCtrl,ICalculateCtrl {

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
		
		currentName = "53";

		Umeng.Analytics.Event("镀锌低压流体输送用焊接钢管");

		Transform mainContainer = GameObject.Find ("Canvas/MainContainer").transform;
		resultLb = mainContainer.Find ("BottomContainer/Label1").GetComponent<Text> ();

		items = GameSceneFactory.createGameScene ("Xmls/" + currentName);

		// Items 3 (custom density) and 5 (coefficient) start hidden.
		items [3].setAvtive (false);
		items [5].setAvtive (false);
		items [8].setElementSpecialSize ();

		items [0].addListiner (inputsEnded);
		items [1].addListiner (inputsEnded);
		items [2].addListiner (dropdowns1Changed);
		items [3].addListiner (inputsEnded);
		items [4].addListiner (dropdowns2Changed);
		items [5].addListiner (inputsEnded);
		// Item 10 only toggles the quantity field and does not recalculate.
		items [10].addListiner (dropdowns4Changed);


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

		if (SettingParas.isSeniorAccount == false) {
			GameObject.Find ("GameManager").GetComponent<PurchaseManager> ().createCalculatePurchaseWindow ();
			return;
		}

		bool isOK = true;

		// Mode 1 shows the coefficient text for the thickness instead of a total. A failed
		// thickness parse passes 0, and this branch shows no alert.
		if (items [10].selectedIndex == 1) {

			double c = 0;
			double outerDiameter;
			if (Double.TryParse (items [0].value, out outerDiameter) == false)
				isOK = false;
			double thickness;
			if (Double.TryParse (items [1].value, out thickness) == false)
				isOK = false;
			if (Double.TryParse (items [5].value, out c) == false)
				isOK = false;

			string contentStr = WeightCalculation.galvanizedlowPressureSteelPipeCStr (thickness);

			resultLb.text = string.Empty;
			resultLb.DOText (contentStr, 1, false);

			return;
		}

		// Total mode sends the quantity in item 11 and the unit weight in item 8 to
		// weightCalculateStr. Each failed parse becomes 0 and raises one shared alert.
		double inputValue;
		if (Double.TryParse (items [11].value, out inputValue) == false) {
			inputValue = 0;
			isOK = false;
		}

		double unitWeight;
		if (Double.TryParse (items [8].value, out unitWeight) == false) {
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
		items [11].objTransform.GetComponentInChildren<LabelCtrl> ().playFadeAnimation ();
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}

	//--------------------
	// 理论重量换算
	//--------------------

	private void unitMassCalculate() {

		double outerDiameter = 0;
		double thickness = 0;
		double density = WeightCalculation.getDensity(items[2].selectedIndex);
		bool isOK = true;
		double c = 0;

		if (Double.TryParse (items[0].value, out outerDiameter) == false) {
			isOK = false;
		}
		if (Double.TryParse (items[1].value, out thickness) == false) {
			isOK = false;
		}
		// Item 5 is parsed whatever item 4 selects. In mode 0, the parsed value is replaced by the
		// computed one below.
		if (Double.TryParse (items[5].value, out c) == false) {
			isOK = false;
		}
		// Index 4 takes a custom density from item 3. A failed parse leaves density at 0, so the
		// weight comes out as 0.
		if (items [2].selectedIndex == 4 && Double.TryParse (items[3].value, out density) == false) {
			isOK = false;
		}

		// The alert for thickness larger than outer diameter takes priority over the parse alert,
		// and the weight is still calculated after either one.
		if (thickness > outerDiameter) {
			new AlertContainer ("壁厚应比外径小", true);
		} else if (isOK == false) {
			new AlertContainer ("有参数格式错误，\n自动处理为0", false);
		}

		double result = 0;
		// Mode 0 derives c from outer diameter, thickness and density and writes it into item 5.
		// Otherwise the typed c scales the plain pipe weight; for example, c = 1.05 on 8.0 gives
		// 8.4.
		if (items [4].selectedIndex == 0) {
			result = WeightCalculation.galvanizedlowPressureSteelPipeWeightCalculate (out c,
				outerDiameter, thickness, density);
			items [5].value = MathTools.RoundStr (c, true);

		} else {
			result = c * WeightCalculation.steelPipeWeightCalculate (outerDiameter, thickness, density);
		}
		items[8].value = MathTools.RoundStr (result, false);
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
			// Index 0 hides the coefficient field, since unitMassCalculate fills it in that mode.
			// Other indices show it for typing.
			items [5].setAvtive (false);
		} else {
			items [5].setAvtive (true);
		}
		unitMassCalculate ();
	}

	private void dropdowns4Changed(int value) {
		if (value == 0) {
			items [11].gameObject.SetActive (true);
		} else {
			items [11].gameObject.SetActive (false);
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
		// Non-numeric input is ignored. Values outside 0–10 raise an alert and restore the stored
		// count. No recalculation follows.
		int decimalCount = 0;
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
		// Every save adds a new file named from the section and the current file time.
		string filePathStr = Application.persistentDataPath + "//" + currentName + "." + fileTimeStr + ".xml";

		XmlElement root = xmlDoc.CreateElement ("SaveFile");
		root.SetAttribute ("FileName", "镀锌流体Φ" + items [0].value + "×" + items [1].value);
		root.SetAttribute ("Type", currentName);
		root.SetAttribute ("TypeStr", this.m_typeStr);
		root.SetAttribute ("SpriteStr", this.m_spriteStr);
		root.SetAttribute ("Date", fileTimeStr);

		xmlDoc.AppendChild (root);

		// Item elements follow array order, which loadFile relies on.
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
		// fileName is appended directly, so it must carry its own leading separator.
		string filePathStr = Application.persistentDataPath + fileName;
		xmlDoc.Load (filePathStr);

		XmlNodeList nodeList = xmlDoc.SelectSingleNode ("SaveFile").ChildNodes;
		int count = nodeList.Count;
		// Children are matched to items by position. More children than items would run past the
		// end of the array.
		for (int i = 0; i < count; i++) {
			items [i].loadXmlNode (nodeList[i]);
		}
		// Clearing the pending name keeps the restore from repeating.
		SettingParas.fileName = string.Empty;
		new AlertContainer ("文件已加载成功", false);
	}
}
