/*
 * Runs the property screen for a lighter section type. It reads size, area and mass attributes
 * from the static GameManagerHelper.node into numbered GameItems built from "Xmls/19" and derives
 * no further quantities. Settings pop items update SettingParas, and each unit or decimal change
 * reruns propertyCalculate to reconvert the shown values from the raw attributes. For senior
 * accounts the calculate button turns the length typed into items[13] into a weight, and save
 * writes a small XML record under persistent data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Algorithm;
using InterfaceClass;

public class GameManager19 : MonoBehaviour ,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IClearCtrl {
	private GameItem[] items;
	private PopContainerItem[] popItems;
	private Text resultLb;
	
	private string currentName;
	
	#region	属性
	/// <summary>
	/// Reads the shared static node, which must be set before this scene starts; attributrs reads
	/// that node again on each access.
	/// </summary>
	private XmlNode node { set { GameManagerHelper.node = value; } get { return GameManagerHelper.node; } }
	private XmlAttributeCollection attributrs { get { return node.Attributes; } }
	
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
		
		Umeng.Analytics.Event("轻型工字钢");
		
		currentName = "19";
		
		Transform mainTrans = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = mainTrans.Find("BottomContainer/Label1").GetComponent<Text>();
		
		// Runs before items are created; it only alerts and clears SettingParas.fileName.
		loadFile(SettingParas.fileName);
		
		//初始化 GameItems
		items=GameSceneFactory.createGameScene("Xmls/"+currentName);
		
		// Must follow createGameScene because it fills items by index.
		loadGameItems(GameManagerHelper.node);
		
		//初始化 PopItems
		popItems=PopContainerFactory.createPopItems("Xmls/"+currentName);
		
		//Toggles（0） 1 显示单位
		popItems[0].setElement(SettingParas.isShowUnit);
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
		
		//IDropdown（4） 4 重量单位
		popItems[4].setElement((int)SettingParas.massUnit);
		// Here pop item 4 is the mass unit; this screen has no section-property dropdown.
		popItems[4].addListiner((x) => {settingsDropdowns3Changed(x); });
		
	}
	
	public void returnBtnClicked(){
		MainManager.nodeID=currentName;
		SceneManager.LoadScene ("MainScene");
	}
	
	
	public void setInstructElements(){
		
	}
	
	public void calculateBtnClicked(){
		// Non-senior accounts get a purchase window and no calculation.
		if (!SettingParas.isSeniorAccount) {
			GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
			return;
		}
		
		string result=string.Empty;
		double inputValue;
		// A failed parse leaves inputValue at 0, so empty or non-numeric input gives the weight for zero
		// length.
		double.TryParse(items [13].value, out inputValue);
		
		// Only the weight calculation exists here, using the per-length mass attribute m.
		result = WeightCalculation.weightCalculateStr (inputValue, double.Parse (attributrs ["m"].Value));
		
		// Clearing first lets the text animation type the result from an empty label over one
		// second.
		resultLb.text=string.Empty;
		resultLb.DOText (result,1f);
	}
	
	public void clearBtnClicked (){
		items[13].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}
	
	#region 参数设置事件
	
	private void settingsToggles1Changed(bool value){
		SettingParas.isShowUnit=value;
		
		// Shows or hides the unit label on every item.
		foreach(GameItem item in items){
			item.setUnitLbActive(value);
		}
		new AlertContainer("参数设置成功",false);
	}
	
	private void settingsInputEnded(string valueStr){
		
		int decimalCount = 0;
		// Non-integer text is ignored without an alert. Out-of-range values, such as -1, show an
		// error alert and put the current setting back into the field.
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
		
		// The dropdown index is cast to the enum, so the option order must match LengthUnit.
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
		
		// Despite its number, this handler sets the mass unit, matching pop item 4.
		SettingParas.massUnit = (MassUnit)value;
		
		propertyCalculate ();
		
		new AlertContainer ("参数设置成功",false);
		
	}
	
	#endregion
	
	//保存文件
	public void saveFile(string fileName){
		XmlDocument doc=new XmlDocument();
		
		// The same time string forms the file name and the Date attribute, so the two always
		// match.
		string time=System.DateTime.Now.ToFileTime().ToString();
		
		// For example, the path is persistentDataPath + "//19.<time>.xml"; fileName is not used.
		string path = Application.persistentDataPath + "//" + currentName + "." + time + ".xml";
		
		XmlElement root=doc.CreateElement("SaveFile");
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
		if (fileName == string.Empty) {
			return;
		}
		
		new AlertContainer("文件已加载成功",false);
		
		// Clearing the shared name stops the load alert from showing again on the next Start.
		SettingParas.fileName=string.Empty;
		
	}
	
	//加载一个节点
	private void loadGameItems(XmlNode node){
		XmlAttributeCollection attr=node.Attributes;
		
		// The type label gets a fixed prefix before the attribute's Type, and this is the value
		// saveFile stores as FileName.
		items[0].value="轻工"+attr["Type"].Value;
		
		items[3].value= attr["h"].Value;
		items[4].value= attr["b"].Value;
		items[5].value= attr["d"].Value;
		items[6].value= attr["t"].Value;
		
		// These raw strings are overwritten with converted values when propertyCalculate runs
		// below.
		items[8].value= attr["A"].Value;
		items[10].value= attr["m"].Value;
		
		items[10].setElementSpecialSize();
		
		propertyCalculate();
	}
	
	private void propertyCalculate(){
		// Sizes are read as millimetres, the area A as cm² and the mass m as kg per metre. Each is
		// converted into the unit chosen in SettingParas and given a matching suffix.
		items[3].value= UnitTools.ConvertLength(double.Parse(attributrs["h"].Value),LengthUnit.mm).RoundStr(true);
		items[4].value= UnitTools.ConvertLength(double.Parse(attributrs["b"].Value),LengthUnit.mm).RoundStr(true);
		items[5].value= UnitTools.ConvertLength(double.Parse(attributrs["d"].Value),LengthUnit.mm).RoundStr(true);
		items[6].value= UnitTools.ConvertLength(double.Parse(attributrs["t"].Value),LengthUnit.mm).RoundStr(true);
		
		for(int i=3;i<=6;i++){
			items[i].setUnitLbContent (UnitTools.SectionSizeUnitStr);
		}
		
		items[8].value= UnitTools.ConvertLength2(double.Parse(attributrs["A"].Value),LengthUnit.cm).RoundStr(true);
		items[8].setUnitLbContent(UnitTools.SectionAreaUnitStr+"²");
		
		items[10].value = UnitTools.ConvertMass (double.Parse (attributrs ["m"].Value), MassUnit.kg).RoundStr (true);
		
		items[10].setUnitLbContent (UnitTools.MassUnitStr + "/m");
	}
	
}
