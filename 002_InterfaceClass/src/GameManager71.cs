/*
 * Shows a round steel bar whose diameter D and mass m come from the shared GameManagerHelper.node,
 * and computes a weight, a slenderness ratio or a shifted moment of inertia from one entered
 * value. Start builds the items and popup items from the "Xmls/71" layout. loadGameItems then
 * derives the area, moments of inertia, radii of gyration and section moduli once, and
 * propertyCalculate displays them in the current units. Settings handlers write to the static
 * SettingParas and call propertyCalculate again, which converts the stored values without
 * recomputing them.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameManager71 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl, IClearCtrl
{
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

	private XmlAttributeCollection attributrs {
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
    /// Section properties set only in loadGameItems; for the round bar each x value equals its y
    /// counterpart.
    /// </summary>
    private double A;
    private double Ix;
    private double Iy;
    private double ix;
    private double iy;
    private double Wx;
    private double Wy;

    private void Start()
    {
		Umeng.Analytics.Event("钢筋");

        currentName = "71";

        Transform mainContainerTransform = GameObject.Find("Canvas/MainContainer").transform;

        this.resultLb = mainContainerTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        this.loadFile(SettingParas.fileName);

        this.items = GameSceneFactory.createGameScene("Xmls/" + this.currentName);

        // Must follow createGameScene, since it writes into items and fills the fields that
        // propertyCalculate and calculateBtnClicked read.
        this.loadGameItems(GameManagerHelper.node);

        this.items[15].addListiner(this.dropdowns1Changed);
        //强制修改被替换下去的组件
        this.items[16].setAvtive(false);

        this.popItems = PopContainerFactory.createPopItems("Xmls/"+ this.currentName);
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
    }

    public void returnBtnClicked() {
        MainManager.nodeID = this.currentName;
        SceneManager.LoadScene("MainScene");
    }

	/// <summary>
	/// Relabels input items[17] for the mode chosen in items[15]: index 0 asks for a length L in m
	/// and hides the axis selector items[16], index 1 asks for an effective length Lo in m, and any
	/// other index asks for a shift distance c in cm. The last two show items[16].
	/// </summary>
	private void dropdowns1Changed(int index) {
        GameInput2 input = this.items[17] as GameInput2;

        if (index == 0) {

			this.items[16].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
			input.label2.text = "m";
        }else if(index == 1){

			this.items[16].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
			input.label2.text = "m";
		}
        else 
        {
            this.items[16].setAvtive(true);

            input.label1.text = "平移距离";
            input.titleLb.text = "c";
			input.label2.text = "cm";
        }
	}

    public void setInstructElements() {
    }

	public void calculateBtnClicked() {

        // Accounts that are not senior get the purchase window and no result.
        if(!SettingParas.isSeniorAccount) {

            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }


		string resultStr = string.Empty;

		double inputValue = 0;
        // An input that does not parse leaves inputValue at 0 and the calculation still runs with it.
        double.TryParse(this.items[17].value,out inputValue);

        
        switch (this.items[15].selectedIndex) {
            case 0:
			resultStr = WeightCalculation.weightCalculateStr(inputValue,double.Parse(attributrs["m"].Value));
                break;
            case 1:
                // The axis is the items[16] index plus one, so index 0 selects axis 1; since ix
                // equals iy, the two branches differ only in the axis number passed.
                int slendernessAxis = this.items[16].selectedIndex+1;
                if (slendernessAxis == 1)
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    resultStr = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                // Case 2 passes the chosen axis, its moment of inertia, the area and the entered
                // distance.
                int shiftAxis = this.items[16].selectedIndex + 1;
                if (shiftAxis == 1)
                {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Ix, A, inputValue);
                }else {
                    resultStr = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Iy, A, inputValue);
                }
                break;
        }

		// Emptying the label first makes DOText type the result in from nothing over one second.
		resultLb.text = string.Empty;
		resultLb.DOText (resultStr, 1);

	}

    public void clearBtnClicked() {
        this.items[17].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();

        this.resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();

    }
	
    /// <summary>
    /// Saves the choice globally and toggles the unit label on all items.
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
    /// Integers from 0 to 10 are stored and the section values redisplayed. Other integers raise an
    /// error alert and restore the popup field to the stored count, and text that is not an integer
    /// is ignored.
    /// </summary>
    private void settingsInputEnded(string valueStr) {
        int decimalCount = 0;
        if (int.TryParse(valueStr,out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数",false);
            } else {
                new AlertContainer("小数位限制在0~10",true);

                this.popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }

        }
    }

    /// <summary>
    /// The dropdown index is cast straight to LengthUnit, so the dropdown order must follow the
    /// enum.
    /// </summary>
    private void settingsDropdowns1Changed(int value) {
        SettingParas.sizeUnit = (LengthUnit)value;
        propertyCalculate();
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

    	public void saveFile(string fileName) {

            //创建一个xml文档
            XmlDocument doc = new XmlDocument();

            string date = System.DateTime.Now.ToFileTime().ToString();

    		//xml保存路径
    		string xmlPath = Application.persistentDataPath + "//" + this.currentName + "." + date + ".xml";


    		//向xml中添加
    		XmlElement root = doc.CreateElement("SaveFile");

            // The saved name is built from the node's D attribute rather than from an item.
            root.SetAttribute("FileName","钢筋d=" + this.attributrs["D"].Value);
            root.SetAttribute("Type",this.currentName);

    		root.SetAttribute ("TypeStr", m_typeStr);
    		root.SetAttribute ("SpriteStr", m_spriteStr);

            root.SetAttribute("Date",date);

    		root.SetAttribute ("NodeIndex", GameManagerHelper.NodeIndex.ToString());

            doc.AppendChild (root);

            doc.Save(xmlPath);

            new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面",false);
        }

    	/// <summary>
    	/// Returns at once for an empty name; otherwise it shows the loaded alert and clears
    	/// SettingParas.fileName so the next load does not show it again.
    	/// </summary>
    	public void loadFile(string fileName) {

    		if(fileName == string.Empty)
            {
                return;
            }

            new AlertContainer("文件已加载成功", false);
            SettingParas.fileName = string.Empty;
        }

    private void loadGameItems(XmlNode node) {
        
        // Reads the node passed in, while propertyCalculate reads through the node property, so
        // Start passes GameManagerHelper.node to keep both the same.
        XmlAttributeCollection attributes = node.Attributes;
        
        this.items[5].setElementSpecialSize();

        // D is divided by 10 and this value, the diameter, is used below: A = pi*diameter*diameter/4
        // and Wx = 2*Ix/diameter. For D = 20 this gives diameter = 2 and A ≈ 3.1416.
        double diameter = double.Parse(attributes["D"].Value) / 10;

        this.A = System.Math.PI * diameter * diameter / 4;

        // Both axes share one moment of inertia and one radius of gyration, computed from the
        // diameter and A.
        this.Ix = this.Iy = SectionCalculation.roundSteelICalculate(diameter);

        this.ix = this.iy = SectionCalculation.getRadiusOfInertia(this.Ix,this.A);

        this.Wx = this.Wy = Ix * 2 / diameter;

        items[8].setElementSpecialSize();
        items[9].setElementSpecialSize();
        propertyCalculate();
    }

    private void propertyCalculate() {

        // ConvertLength gets LengthUnit.mm as its second argument, so the diameter is read with
        // that source unit.
        items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs ["D"].Value), LengthUnit.mm));
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        // Each derived value goes through the conversion that matches the power in its unit label
        // (², ^4, ³), and the radii use a plain length conversion.
        items[3].value = MathTools.RoundStr(UnitTools.ConvertLength2(A));
        items[3].setUnitLbContent(UnitTools.SectionAreaUnitStr+"²");
        items[5].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value)));
        items[5].setUnitLbContent(UnitTools.MassUnitStr+"/m");
        items[8].value =MathTools.RoundStr(UnitTools.ConvertLength4(Ix));
        items[9].value =MathTools.RoundStr(UnitTools.ConvertLength4(Iy));
        items[8].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].value =MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix));
        items[11].value =MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy));
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[12].value =MathTools.RoundStr(UnitTools.ConvertLength3(Wx));
        items[13].value =MathTools.RoundStr(UnitTools.ConvertLength3(Wy));
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");

    }
}
