/*
 * Shows one profiled steel sheet section read from the shared GameManagerHelper.node and answers
 * two lookups on it: a weight from an entered area, or a table value Mr interpolated from the
 * concrete thickness. Start builds the scene items and popup items from the "Xmls/68" layout. Then
 * loadGameItems copies the node's attributes into the items and fills the Mr tables, hc1 and type.
 * propertyCalculate redisplays the section values whenever a setting changes. The settings
 * handlers write to the static SettingParas, so their effect outlives this scene, and items are
 * addressed by fixed index, so the layout and these indexes must stay in step.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameManager68 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl, IClearCtrl{

    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;
	//特有变量
	private XmlNode node {
		get {
			return GameManagerHelper.node;
		}
		set {
			GameManagerHelper.node = value;
		}
	}

	/// <summary>
	/// Re-reads node.Attributes on every access, so a node must be set before any method that uses
	/// it runs.
	/// </summary>
	private XmlAttributeCollection attributes {
		get {
			return node.Attributes;
		}
	}

	private string m_typeStr;
	public string typeStr {
		get {
			return m_typeStr;
		}
		set {
			m_typeStr = value;
		}
	}
	private string m_spriteStr;
	public string spriteStr {
		get {
			return m_spriteStr;
		}
		set {
			m_spriteStr = value;
		}
	}

	/// <summary>
	/// Parallel tables filled by loadGameItems, one value per 10 mm step of thickness starting at
	/// hc1; Mr_C25 is used when items[18] has index 0 and Mr_C30 otherwise.
	/// </summary>
	private double[] Mr_C25;
    private double[] Mr_C30;
    private double hc1;
    /// <summary>
    /// Set by loadGameItems to 1, 2 or 3 from the Type attribute, and read at the end of Start to
    /// pick the help image and typeStr.
    /// </summary>
    private int type;

    private void Start() {

		Umeng.Analytics.Event("压型钢板");

        currentName = "68";

        Transform mainContainerTransform = GameObject.Find("Canvas/MainContainer").transform;

        this.resultLb = mainContainerTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // Runs before the scene is built; it does nothing unless a file name was handed over
        // through SettingParas.
        this.loadFile(SettingParas.fileName);

       	this.items = GameSceneFactory.createGameScene("Xmls/" + this.currentName);
       	// Must follow createGameScene because it writes into items, and must precede the switch
       	// below because it sets type.
       	this.loadGameItems(GameManagerHelper.node);

        this.items[16].addListiner(this.dropdowns1Changed);
        //强制修改被替换下去的组件
        this.items[18].setAvtive(false);

        this.popItems = PopContainerFactory.createPopItems("Xmls/"+ this.currentName);
       	// Each popup control is first set from the current SettingParas value, then its listener
       	// is attached.
       	this.popItems[0].setElement(SettingParas.isShowUnit);
        this.popItems[0].addListiner(this.settingsToggles1Changed);

        this.popItems[1].setElement(SettingParas.Decimal+"");
       	this.popItems[1].addListiner(this.settingsInputEnded);

        this.popItems[2].setElement((int)SettingParas.sizeUnit);
        this.popItems[2].addListiner(this.settingsDropdowns1Changed);

        this.popItems[3].setElement((int)SettingParas.areaUnit);
        this.popItems[3].addListiner(this.settingsDropdowns2Changed);

        this.popItems[4].setElement((int)SettingParas.propertyUnit);
        this.popItems[4].addListiner(this.settingsDropdowns3Changed);

        this.popItems[5].setElement((int)SettingParas.massUnit);
        this.popItems[5].addListiner(this.settingsDropdowns4Changed);
        
        // No default case is needed, since loadGameItems only assigns 1, 2 or 3.
        switch (this.type) {
            case 1: HelpImageCtrl.helpImageCtrl.changeHelpImage("681");
			typeStr = "开口型压型钢板";
				break;
            case 2: HelpImageCtrl.helpImageCtrl.changeHelpImage("682");
			typeStr = "闭口型压型钢板";
				break;
            case 3: HelpImageCtrl.helpImageCtrl.changeHelpImage("683");
			typeStr = "缩口型压型钢板";
				break;
        }
    }

    public void returnBtnClicked() {

        MainManager.nodeID = this.currentName;
        SceneManager.LoadScene("MainScene");
    }

	/// <summary>
	/// Switches input items[17] between the two modes of the items[16] dropdown: index 0 asks for
	/// an area and hides the grade selector items[18], index 1 asks for the thickness and shows it.
	/// Any other index leaves everything unchanged.
	/// </summary>
	private void dropdowns1Changed(int index) {

        GameInput2 input = this.items[17] as GameInput2;

        if (index == 0) {

            this.items[18].setAvtive(false);

            input.label1.text = "面积";
            input.titleLb.text = "A";
			input.label2.text = "㎡";

        } else if (index == 1) {

            this.items[18].setAvtive(true);

            input.label1.text = "砼厚";
            input.titleLb.text = "hc1";
			input.label2.text = "mm";
        }
	}

    public void setInstructElements() {
    }

	/// <summary>
	/// Accounts that are not senior get the purchase window and no result; otherwise the items[16]
	/// index picks the case.
	/// </summary>
	public void calculateBtnClicked() {

        if(!SettingParas.isSeniorAccount) {

            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

		string resultStr = string.Empty;

		double inputValue = 0;
        // An input that does not parse leaves inputValue at 0, which the weight case uses as is and
        // the Mr case rejects as below hc1.
        double.TryParse(this.items[17].value,out inputValue);


        switch (this.items[16].selectedIndex) {
            case 0:
			// Case 0 takes the input as an area and the node's m attribute as the mass per area.
			resultStr = WeightCalculation.weightCalculateStr(inputValue,double.Parse(attributes["m"].Value));
                break;
            case 1:
                // The thickness grid has one point per table entry, 10 apart from hc1: with hc1 =
                // 50 and four entries, paras is 50, 60, 70, 80.
                int count = Mr_C25.Length;             
                double[] paras = new double[count];

                for (int i = 0; i < count; i++) {
                    paras[i] = hc1 + 10 * i;
                }
                

                InterpolationTools interpolationTools = new InterpolationTools(count);
                interpolationTools.setParas(paras);
                
				if (items[18].selectedIndex == 0) {
                    interpolationTools.setValues(Mr_C25);
				} else {
                    interpolationTools.setValues(Mr_C30);
                }
                
                // Values outside the grid get a message naming the allowed range instead of a
                // result; both ends of the range are accepted.
                if (inputValue < hc1 || inputValue > paras[count - 1]) {
                    resultStr = "无法查询到极限弯矩\n";
                    resultStr += "该类型压型钢板的混凝土计算厚度\n须在" + hc1 + "和" + paras[count - 1] + "mm之间";
                } else {
                    resultStr = "查表得Mr=" + MathTools.RoundStr(interpolationTools.getValue(inputValue), false) + "kN·m";
                }

                break;
        }

		// The label is emptied so DOText types the new text in from nothing over one second.
		resultLb.text = string.Empty;
		resultLb.DOText (resultStr, 1);

	}

    public void clearBtnClicked() {
        this.items[17].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();

        this.resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();

    }

    /// <summary>
    /// Stores the choice globally and shows or hides the unit label of every item at once.
    /// </summary>
    private void settingsToggles1Changed(bool value) {
        SettingParas.isShowUnit = value;

        foreach (GameItem item in this.items)
        {
            item.setUnitLbActive(value);
        }

        new AlertContainer("参数设置成功",false);
    }
    
    /// <summary>
    /// Accepts whole numbers from 0 to 10 and then calls propertyCalculate so the shown values are
    /// rounded again. Other integers raise an error alert and put the stored count back in the
    /// popup; text that is not an integer is ignored with no alert.
    /// </summary>
    private void settingsInputEnded(string valueStr) {
        int decimalCount = 0;
        if (int.TryParse(valueStr,out decimalCount)) {
            if (decimalCount >= 0 && decimalCount <= 10) {
                SettingParas.Decimal = decimalCount;
				propertyCalculate ();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数",false);
            } else {
                new AlertContainer("小数位限制在0~10",true);

				this.popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    /// <summary>
    /// Each unit dropdown casts its index straight to the unit enum, so the dropdown order must
    /// follow the enum order; the section values are then redisplayed.
    /// </summary>
    private void settingsDropdowns1Changed(int value) {
        SettingParas.sizeUnit = (LengthUnit)value;
		propertyCalculate ();
        new AlertContainer("参数设置成功\n截面尺寸单位已切换",false);
    }

    private void settingsDropdowns2Changed(int value) {
        SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate ();
        new AlertContainer("参数设置成功",false);
    }
    
    private void settingsDropdowns3Changed(int value) {
        SettingParas.propertyUnit = (LengthUnit)value;
		propertyCalculate ();
        new AlertContainer("参数设置成功",false);
    }
    
    private void settingsDropdowns4Changed(int value) {
        SettingParas.massUnit = (MassUnit)value;
		propertyCalculate ();
        new AlertContainer("参数设置成功",false);
    }

	/// <summary>
	/// The file is named from currentName and the current time in file-time ticks, so each save
	/// writes a new file in persistentDataPath.
	/// </summary>
	public void saveFile(string fileName) {

        //创建一个xml文档
        XmlDocument doc = new XmlDocument();
        
        string date = System.DateTime.Now.ToFileTime().ToString();

		//xml保存路径
		string xmlPath = Application.persistentDataPath + "//" + this.currentName + "." + date + ".xml";


		//向xml中添加
		XmlElement root = doc.CreateElement("SaveFile");

        // The saved name is the text of items[0], which loadGameItems set to the Type attribute.
        root.SetAttribute("FileName", items[0].value);
        root.SetAttribute("Type",this.currentName);

		root.SetAttribute ("TypeStr", m_typeStr);
		root.SetAttribute ("SpriteStr", m_spriteStr);

        root.SetAttribute("Date", date);

		root.SetAttribute ("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        
        doc.AppendChild(root);

        doc.Save(xmlPath);
        
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面",false);
    }

    /// <summary>
    /// An empty name means nothing was loaded; otherwise the alert is shown and
    /// SettingParas.fileName is cleared so the next scene load does not show it again.
    /// </summary>
    public void loadFile(string fileName) {

        if(fileName == string.Empty)
        {
            return;
        }

        new AlertContainer("文件已加载成功", false);
        SettingParas.fileName = string.Empty;
    }
    
	//特有的方法
    private void loadGameItems(XmlNode node) {

        // Reads the node passed in, while propertyCalculate reads through the node property, so
        // both must refer to the same node.
        XmlAttributeCollection attributes = node.Attributes;

        this.items[0].value = attributes["Type"].Value;

        //修改类型描述
        char lastChar = attributes["Type"].Value[attributes["Type"].Value.Length - 2];

        //闭口型压型钢板
        if (lastChar == 'B') {
            this.type = 2;
        }
        //缩口型压型钢板
        else if (lastChar == 'S') {
            this.type = 3;
        }
        //开口型压型钢板
        else {
            this.type = 1;
        }

        //强度等级
        this.items[2].value = attributes["Mat"].Value;

        // These raw values are replaced by propertyCalculate at the end of this method with
        // converted, rounded text.
        this.items[5].value = attributes["h"].Value;
        this.items[6].value = attributes["d"].Value;
        this.items[7].value = attributes["B"].Value;
        this.items[8].value = attributes["t"].Value;

        this.items[10].setElementSpecialSize();
        this.items[13].setElementSpecialSize();

        // Attribute 9 holds hc1, and the attributes from index 10 onward hold the C25 table
        // followed by the C30 table, so this depends on attribute order in the XML. With 18
        // attributes countOfMr is 4, C25 comes from indices 10 to 13 and C30 from 14 to 17; an odd
        // leftover attribute is ignored.
        int countOfMr = (attributes.Count - 10) / 2;

        this.Mr_C25 = new double[countOfMr];
        this.Mr_C30 = new double[countOfMr];

        for (int i = 0; i < countOfMr; i++)
        {
            this.Mr_C25[i] = double.Parse(attributes[i + 10].Value);
            this.Mr_C30[i] = double.Parse(attributes[i + 10 + countOfMr].Value);
        }

        this.hc1 = double.Parse(attributes[9].Value);

		propertyCalculate ();
    }

	private void propertyCalculate() {
		
		items[5].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributes["h"].Value),LengthUnit.mm));
		items[6].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributes["d"].Value),LengthUnit.mm));
		items[7].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributes["B"].Value),LengthUnit.mm));
		items[8].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributes["t"].Value),LengthUnit.mm));

		for (int i = 5; i <= 8 ; i++){
			items[i].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		}

		items[10].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributes["m"].Value)));
		items[10].setUnitLbContent(UnitTools.MassUnitStr+"/㎡");

		items[13].value = MathTools.RoundStr(UnitTools.ConvertLength4(double.Parse(attributes["I"].Value)));
		items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr+"^4");

		items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(double.Parse(attributes["W"].Value)));
		items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr+"³");
	}
}
