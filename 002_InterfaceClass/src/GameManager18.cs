/*
 * Runs the property screen for one steel section. On start it reads the selected section's
 * attributes from the XML node shared through GameManagerHelper and derives the area, radii and
 * moduli. It then fills numbered GameItems built from "Xmls/18". Settings pop items write straight
 * into SettingParas, and each unit or decimal change reruns propertyCalculate, which reconverts
 * every shown value from the raw attributes. For senior accounts the calculate button runs one of
 * three calculations, chosen by dropdown items[21], on the number typed into items[23], and
 * animates the text into the bottom label. Save writes a small XML record under persistent data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.SceneManagement;
using Algorithm;
using InterfaceClass;
using DG.Tweening;

public class GameManager18 : MonoBehaviour ,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IClearCtrl {
	private GameItem[] items;
	private PopContainerItem[] popItems;
	private Text resultLb;
	
	private string currentName;
	
	#region	变量声明
	
	/// <summary>
	/// A, ix, iy, Wx and Wy are derived once in loadGameItems and kept in their source units.
	/// propertyCalculate converts them for display on every redraw, and calculateBtnClicked passes
	/// them on unconverted.
	/// </summary>
	private double A, Ix1, ix, iy, Wx, Wy;
	
	#endregion
	
	#region	属性
	/// <summary>
	/// Forwards to the static GameManagerHelper.node, so this screen shows whichever node was set
	/// before the scene loaded. attributrs reads that node again on every access, so it must stay
	/// set while the screen is open.
	/// </summary>
	private XmlNode node {set{GameManagerHelper.node=value;}get{return GameManagerHelper.node;}}
	private XmlAttributeCollection attributrs{ get{return node.Attributes;}}
	
	private string m_typeStr;
	public string typeStr {
		set {
			m_typeStr = value;
		}
		
		get {
			return m_typeStr;
		}
	}
	
	private string m_spriteStr;
	public string spriteStr {
		set {
			m_spriteStr = value;
		}
		
		get {
			return m_spriteStr;
		}
	}
	
	#endregion
	
	void Start() {
		
		Umeng.Analytics.Event("超厚超重H型钢");
		currentName="18";
		
		Transform mainTrans = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = mainTrans.Find("BottomContainer/Label1").GetComponent<Text>();
		
		// Runs before items exist; loadFile only shows an alert and clears SettingParas.fileName,
		// so it needs no items.
		loadFile(SettingParas.fileName);
		
		//初始化 GameItems
		items=GameSceneFactory.createGameScene("Xmls/"+currentName);
		
		// Must follow createGameScene because it writes into items by index, and it ends by
		// calling propertyCalculate.
		loadGameItems(GameManagerHelper.node);
		
		//IDropdown（1） 1 长度/计算长度单位
		items[21].addListiner((x) => {dropdowns1Changed(x); });
		
		// The axis dropdown starts hidden to match dropdown index 0 (weight from length), the one
		// case that does not read an axis.
		items [22].setAvtive (false);
		
		
		//初始化 PopItems
		popItems=PopContainerFactory.createPopItems("Xmls/"+currentName);
		
		//Toggles（0） 1 显示单位
		popItems[0].setElement(SettingParas.isShowUnit);
		// Each pop item is first set to the current SettingParas value and then given its
		// listener, so the panel opens showing the active settings.
		popItems[0].addListiner((x) => {settingsToggles1Changed(x); });
		
		
		//IInputField（1） 1 小数
		popItems[1].setElement(SettingParas.Decimal+"");
		popItems[1].addListiner((x) => {settingsInputEnded(x); });
		
		//IDropdown（4） 1 截面尺寸单位
		popItems[2].setElement((int)SettingParas.sizeUnit);
		popItems[2].addListiner((x) => {settingsDropdowns1Changed(x); });
		
		//IDropdown（4） 2 面积单位
		popItems[3].setElement((int)SettingParas.areaUnit);
		popItems[3].addListiner((x) => {settingsDropdowns2Changed(x); });
		
		//IDropdown（4） 3 截面特性单位
		popItems[4].setElement((int)SettingParas.propertyUnit);
		popItems[4].addListiner((x) => {settingsDropdowns3Changed(x); });
		
		//IDropdown（4） 4 重量单位
		popItems[5].setElement((int)SettingParas.massUnit);
		popItems[5].addListiner((x) => {settingsDropdowns4Changed(x); });
		
	}
	
	public void returnBtnClicked(){
		MainManager.nodeID=currentName;
		SceneManager.LoadScene ("MainScene");
	}
	
	
	/// <summary>
	/// Relabels input items[23] for the chosen calculation. Index 0 hides the axis dropdown and
	/// asks for a length in m, index 1 shows it for an effective length in m, and any other index
	/// shows it for a shift distance in cm.
	/// </summary>
	private void dropdowns1Changed(int index){
		
		var input = items[23] as GameInput2;
		
		if (index == 0) {
			items [22].setAvtive (false);
			input.label1.text = "长度";
			input.titleLb.text = "L";
			input.label2.text = "m";
			
		} else if(index==1) {
			items [22].setAvtive (true);
			input.label1.text = "计算长度";
			input.titleLb.text = "Lo";
			input.label2.text = "m";
			
		}else{
			items [22].setAvtive (true);
			input.label1.text = "平移距离";
			input.titleLb.text = "c";
			input.label2.text = "cm";
		}
	}
	
	public void setInstructElements (){
		
	}
	
	public void calculateBtnClicked(){
		if (!SettingParas.isSeniorAccount) {
			GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
			return;
		}
		string result=string.Empty;
		double inputValue;
		// A failed parse leaves inputValue at 0, so empty or non-numeric input is calculated as zero.
		double.TryParse(items [23].value, out inputValue);
		// Case 0 gives weight from the per-length mass attribute m, case 1 gives slenderness from
		// the radius about the chosen axis, and case 2 gives the moment of inertia shifted by the
		// typed distance. Any other index leaves result empty, so the label ends up blank.
		switch (items [21].selectedIndex) {
		case 0:
			result = WeightCalculation.weightCalculateStr (inputValue, double.Parse (attributrs ["m"].Value));
			break;
		case 1:
			// Dropdown index 0 becomes axis 1 and uses ix; index 1 becomes axis 2 and uses iy.
			int slendernessAxis = items [22].selectedIndex + 1;
			if (slendernessAxis == 1) {
				result = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, ix);
			} else {
				result = SectionCalculation.slendernessRatioCalculateStr (slendernessAxis, inputValue, iy);
			}
			break;
		case 2:
			int shiftAxis = items [22].selectedIndex + 1;
			if (shiftAxis == 1) {
				// The raw Ix or Iy attribute and the unconverted A are passed, so the result does
				// not depend on the display unit settings.
				result = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Ix"].Value), A, inputValue);
			} else {
				result = SectionCalculation.momentOfInertiaMoveCalculateStr (shiftAxis, double.Parse (attributrs ["Iy"].Value), A, inputValue);
			}
			
			break;
			
		}
		
		// Clearing first makes the DOTween text animation type the result from an empty label over
		// one second.
		resultLb.text=string.Empty;
		resultLb.DOText (result,1f);
	}
	
	public void clearBtnClicked (){
		// Fades the input's label and the result label; neither value is reset here.
		items[23].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}
	
	#region 参数设置事件
	
	private void settingsToggles1Changed(bool value){
		SettingParas.isShowUnit=value;
		
		// Shows or hides the unit label on every item on the screen, not just the converted ones.
		foreach(GameItem item in items){
			item.setUnitLbActive(value);
		}
		new AlertContainer("参数设置成功",false);
	}
	
	private void settingsInputEnded(string valueStr){
		int decimalCount = 0;
		// Text that does not parse as an integer is ignored without an alert. A value outside 0 to
		// 10, such as 12, shows an error alert and puts the current setting back into the field.
		if (int.TryParse (valueStr, out decimalCount)) {
			if (decimalCount >= 0 && decimalCount <=10) {
				SettingParas.Decimal = decimalCount;
				propertyCalculate ();
				new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal+"位小数",false);
			} else {
				new AlertContainer("小数位限制在0~10",true);
				popItems[1].setElement(string.Empty+SettingParas.Decimal);
			}
		}
	}
	
	
	private void settingsDropdowns1Changed(int value){
		
		// The dropdown index is cast straight to the enum, so the dropdown order must match
		// LengthUnit's values.
		SettingParas.sizeUnit = (LengthUnit)value;
		
		propertyCalculate ();
		
		new AlertContainer ("参数设置成功\n截面尺寸单位已切换",false);
	}
	
	private void settingsDropdowns2Changed(int value){
		
		SettingParas.areaUnit = (LengthUnit)value;
		
		propertyCalculate ();
		
		new AlertContainer ("参数设置成功",false);
	}
	
	private void settingsDropdowns3Changed(int value){
		
		SettingParas.propertyUnit = (LengthUnit)value;
		
		propertyCalculate ();
		
		new AlertContainer ("参数设置成功",false);
	}
	
	private void settingsDropdowns4Changed(int value){
		
		SettingParas.massUnit = (MassUnit)value;
		
		propertyCalculate ();
		
		new AlertContainer ("参数设置成功",false);
		
	}
	
	#endregion
	
	//保存文件
	public void saveFile(string fileName){
		XmlDocument doc=new XmlDocument();
		
		// ToFileTime gives the count of 100-nanosecond intervals as a number, and the same string
		// is used in the file name and the Date attribute, so the two always match.
		string time=System.DateTime.Now.ToFileTime().ToString();
		
		// For example, the path is persistentDataPath + "//18.<time>.xml"; the fileName argument
		// plays no part in it.
		string path = Application.persistentDataPath + "//" + currentName + "." + time + ".xml";
		
		XmlElement root=doc.CreateElement("SaveFile");
		// items[0].value is the section type name written by loadGameItems.
		root.SetAttribute("FileName",items[0].value);
		root.SetAttribute("Type",currentName);
		root.SetAttribute("TypeStr",m_typeStr);
		root.SetAttribute("SpriteStr",m_spriteStr);
		root.SetAttribute("Date",time);
		root.SetAttribute("NodeIndex",GameManagerHelper.NodeIndex+"");
		
		doc.AppendChild(root);
		doc.Save(path);
		new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面",false);
	}
	
	//加载文件
	public void loadFile(string fileName){
		// An empty name means no file was chosen, so nothing happens.
		if (fileName == string.Empty) {
			return;
		}
		
		new AlertContainer("文件已加载成功",false);
		
		// Clearing the shared name means a later Start sees an empty value and shows no load
		// alert.
		SettingParas.fileName=string.Empty;
		
	}
	
	//加载一个节点
	private void loadGameItems(XmlNode node){
		XmlAttributeCollection attr=node.Attributes;
		
		items[0].value=attr["Type"].Value;
		
		// These raw strings are replaced with converted values when propertyCalculate runs at the
		// end of this method.
		items[3].value= attr["H"].Value;
		items[4].value= attr["B"].Value;
		items[5].value= attr["t1"].Value;
		items[6].value= attr["t2"].Value;
		items[7].value= attr["r"].Value;
		
		double m = double.Parse(attr["m"].Value);
		
		// Area comes from the mass attribute; for example m = 78.5 gives 100 before
		// MathTools.Round is applied with 3 as its second argument.
		A = MathTools.Round(m/0.785,3);
		
		items[11].setElementSpecialSize();
		items[14].setElementSpecialSize();
		items[15].setElementSpecialSize();
		
		double Ix = double.Parse (attr ["Ix"].Value);
		double Iy = double.Parse (attr ["Iy"].Value);
		
		double H = double.Parse (attr ["H"].Value);
		double B = double.Parse (attr ["B"].Value);
		
		// Both radii use the same derived A, so any error in m carries into ix, iy and the
		// slenderness results.
		ix = SectionCalculation.getRadiusOfInertia (Ix, A);
		iy = SectionCalculation.getRadiusOfInertia (Iy, A);
		
		// For example, Ix = 1000 and H = 200 give Wx = 20 * 1000 / 200 = 100.
		Wx= 20*Ix/H;
		Wy= 20*Iy/B;
		
		
		propertyCalculate();
	}
	
	private void propertyCalculate(){
		
		// Sizes are read as millimetres and converted to the chosen size unit. The display reads
		// from attributes, not from the item values, so it can be rerun any number of times.
		items[3].value= UnitTools.ConvertLength(double.Parse(attributrs["H"].Value),LengthUnit.mm).RoundStr(true);
		items[4].value= UnitTools.ConvertLength(double.Parse(attributrs["B"].Value),LengthUnit.mm).RoundStr(true);
		items[5].value= UnitTools.ConvertLength(double.Parse(attributrs["t1"].Value),LengthUnit.mm).RoundStr(true);
		items[6].value= UnitTools.ConvertLength(double.Parse(attributrs["t2"].Value),LengthUnit.mm).RoundStr(true);
		items[7].value= UnitTools.ConvertLength(double.Parse(attributrs["r"].Value),LengthUnit.mm).RoundStr(true);
		
		for(int i=3;i<=7;i++){
			items[i].setUnitLbContent (UnitTools.SectionSizeUnitStr);
		}
		
		// A is treated as cm², Ix and Iy as cm⁴, ix and iy as cm, and Wx and Wy as cm³. Each is
		// converted into its configured unit, and the suffix matches the power.
		items[9].value= UnitTools.ConvertLength2(A,LengthUnit.cm).RoundStr(true);
		items[9].setUnitLbContent(UnitTools.SectionAreaUnitStr+"²");
		
		items[14].value= UnitTools.ConvertLength4(double.Parse(attributrs["Ix"].Value),LengthUnit.cm).RoundStr(true);
		items[15].value= UnitTools.ConvertLength4(double.Parse(attributrs["Iy"].Value),LengthUnit.cm).RoundStr(true);
		items[14].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "^4");
		items[15].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "^4");
		
		items[16].value = UnitTools.ConvertLengthIntoPropertyUnit (ix, LengthUnit.cm).RoundStr (true);
		items[17].value = UnitTools.ConvertLengthIntoPropertyUnit (iy, LengthUnit.cm).RoundStr (true);
		
		items[16].setUnitLbContent (UnitTools.SectionPropertyUnitStr);
		items[17].setUnitLbContent (UnitTools.SectionPropertyUnitStr);
		
		items[18].value = UnitTools.ConvertLength3 (Wx, LengthUnit.cm).RoundStr (true);
		items[19].value = UnitTools.ConvertLength3 (Wy, LengthUnit.cm).RoundStr (true);
		
		items[18].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");
		items[19].setUnitLbContent (UnitTools.SectionPropertyUnitStr + "³");
		
		// The mass attribute is taken as kg and labelled per metre of length.
		items[11].value = UnitTools.ConvertMass (double.Parse (attributrs ["m"].Value), MassUnit.kg).RoundStr (true);
		
		items[11].setUnitLbContent (UnitTools.MassUnitStr + "/m");
	}
	
}
