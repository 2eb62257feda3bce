/*
 * Start builds the items and the settings pop-up from Xmls/51 and wires D, t, material and custom
 * density to recalculation. It then restores a pending bookmark and runs propertyCalculate.
 * propertyCalculate is the one place that derives m, A, Ix, Iy, ix and iy from the inputs and
 * writes the displayed values, and calculateBtnClicked reuses the fields it leaves behind. Unit
 * labels are written once in Start; afterwards each settings handler relabels only what its unit
 * affects. saveFile stores each item's state as one child element, and loadFile hands those
 * children back to the items by position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Xml;
using DG.Tweening;
using Algorithm;

/// <summary>
/// Screen that computes the properties of a plain steel pipe from the outer diameter D and the
/// wall thickness t entered by the user, recalculating whenever an input, the material or a setting
/// changes.
/// </summary>
public class GameManager51 : MonoBehaviour, InterfaceClass.IReturnCtrl, InterfaceClass.IHelpCtrl, InterfaceClass.ISetCtrl, InterfaceClass.IClearCtrl, InterfaceClass.ISaveCtrl, InterfaceClass.ICalculateCtrl
{
	
	/// <summary>
	/// By index: 0 is D, 1 is t, 2 the material, 3 the custom density (shown only for material 4),
	/// 5 the area, 6 the mass, 9–14 the moments, radii and moduli, 16 the calculation mode, 17 the
	/// axis and 18 the length or distance input.
	/// </summary>
	private InterfaceClass.GameItem[] items;
    /// <summary>
    /// This pop-up has no size-unit control. Its order is toggle, decimals, then the area, property
    /// and mass units.
    /// </summary>
    private InterfaceClass.PopContainerItem[] popItems;

    private Text resultLb;
    private string currentName;
    private string m_typeStr;
    private string m_spriteStr;

    #region 截面面积
    /// <summary>
    /// Written by every propertyCalculate call and read by calculateBtnClicked, so results use the
    /// inputs as of the last recalculation.
    /// </summary>
    private double m;
    private double A;//mm

    private double ix;//mm
    private double iy;

    private double Ix;//mm4
    private double Iy;
    #endregion

    public string typeStr
    {
        get
        {
            return m_typeStr;
        }
        set
        {
            m_typeStr = value;
        }
    }

    public string spriteStr
    {
        get
        {
            return m_spriteStr;
        }
        set
        {
            m_spriteStr = value;
        }
    }


    private void Start()
    {
       
        currentName = "51";
        Umeng.Analytics.Event("一般钢管");

        Transform mainContainerTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainerTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        items = InterfaceClass.GameSceneFactory.createGameScene("Xmls/" + currentName);

        //绑定输入框监听
        items[0].addListiner(inputsEnded);
        items[1].addListiner(inputsEnded);

        //绑定下拉菜单监听
        items[2].addListiner(dropdowns1Changed);
      
        // The custom density input starts hidden, and editing it also triggers recalculation
        // through inputsEnded.
        items[3].setElementSpecialSize();
        items[3].setAvtive(false);
        items[3].addListiner(inputsEnded);

        items[6].setElementSpecialSize();
        items[7].setElementSpecialSize();
        for (int i = 9; i <= 14; i++)
        {
            items[i].setElementSpecialSize();
        }

        items[16].addListiner(dropdowns2Changed);
        // The axis dropdown starts hidden because the default mode 0 needs no axis.
        items[17].setAvtive(false);

        // A bookmark is loaded before the first calculation so that the restored D, t and material
        // are what get computed.
        loadFile(InterfaceClass.SettingParas.fileName);
        propertyCalculate();
        
        // Set once here. Afterwards each settings handler refreshes only the labels that depend on
        // the unit it changes.
        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");

        //设置界面
        popItems = InterfaceClass.PopContainerFactory.createPopItems("Xmls/" + currentName);

        popItems[0].setElement(InterfaceClass.SettingParas.isShowUnit); popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(InterfaceClass.SettingParas.Decimal + string.Empty); popItems[1].addListiner(settingsInputEnded);
        // The indices differ from screen 42's pop-up because there is no size-unit control here.
        popItems[2].setElement((int)InterfaceClass.SettingParas.areaUnit); popItems[2].addListiner(settingsDropdowns1Changed);
        popItems[3].setElement((int)InterfaceClass.SettingParas.propertyUnit); popItems[3].addListiner(settingsDropdowns2Changed);
        popItems[4].setElement((int)InterfaceClass.SettingParas.massUnit); popItems[4].addListiner(settingsDropdowns3Changed);
    }



    #region 返回、计算、收藏、帮助实现

    public void returnBtnClicked()
    {
        // A static field keeps its value across the scene load, unlike fields of this component.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements()
    {

    }

    public void calculateBtnClicked()
    {
        // Accounts without the senior flag only get the purchase window, and no result is
        // computed.
        if (InterfaceClass.SettingParas.isSeniorAccount == false)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string result = string.Empty;
        double inputValue = 0;
        // A blank or non-numeric entry leaves inputValue at 0, and the calculation still runs with
        // it.
        double.TryParse(items[18].value, out inputValue);

        // Mode 0 uses the stored mass, rounded by MathTools.Round. Modes 1 and 2 use the radius or
        // moment of the chosen axis, which propertyCalculate sets equal for both axes. An index
        // outside 0–2 leaves the label cleared.
        switch (items[16].selectedIndex)
        {
            case 0:
                //重量
                result = WeightCalculation.weightCalculateStr (inputValue, MathTools.Round (m));
                break;
            case 1:
                //长细比
                int slendernessAxis = items[17].selectedIndex + 1;
                // The dropdown index is shifted by one to compare with ExchangeDirection. The
                // first entry becomes 1.
                if (slendernessAxis == (int)InterfaceClass.ExchangeDirection.Horizontal)
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, ix);
                }
                else
                {
                    result = SectionCalculation.slendernessRatioCalculateStr(slendernessAxis, inputValue, iy);
                }
                break;
            case 2:
                //惯性矩
                int shiftAxis = items[17].selectedIndex + 1;
                if (shiftAxis == (int)InterfaceClass.ExchangeDirection.Horizontal)
                {
                    // Ix, Iy and A are the values from the last propertyCalculate and are not
                    // re-read from the inputs here.
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Ix, A, inputValue);
                }
                else
                {
                    result = SectionCalculation.momentOfInertiaMoveCalculateStr(shiftAxis, Iy, A, inputValue);
                }
                break;
        }

        // The text is emptied first so the DOTween typing animation writes the new result from
        // blank over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1.0f);
    }

    public void clearBtnClicked()
    {
        // Clearing is left to the LabelCtrl fade animations on the input field and on the result
        // label.
        items[18].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region 物体功能实现

    /// <summary>
    /// Unparsed inputs stay 0, so an empty D and t give A = 0 and ix = sqrt(0/0), which is NaN and
    /// is shown as such.
    /// </summary>
    private void propertyCalculate()
    {
        //面积，质量计算，也就是核心属性的计算

        double D = 0;
        double t = 0;
        // Density comes from the selected material; index 4 replaces it with the typed value, and
        // a failed parse of that value sets density to 0.
        double density = WeightCalculation.getDensity(items[2].selectedIndex);

        double.TryParse(items[0].value, out D);
        double.TryParse(items[1].value, out t);

        if (items[2].selectedIndex == 4)//构件材料的beta的外部输入情况
        {
            double.TryParse(items[3].value, out density);
        }

        // Only the mass depends on density, so changing the material changes m but leaves A and
        // the moments as they were.
        m = WeightCalculation.steelPipeWeightCalculate (D, t, density);

        A = SectionCalculation.steelPipeACalculate (D, t);
        // The section is the same about both axes, so one moment serves Ix and Iy.
        Ix = Iy = SectionCalculation.steelPipeICalculate (D, t);
        // For a pipe, sqrt(I/A) works out to sqrt(D² + (D - 2t)²)/4; for example D = 100 and t = 10 give
        // about 32.02.
        ix = iy = System.Math.Sqrt(Ix / A);

        // The single modulus is written to both items 13 and 14.
        double Wx = SectionCalculation.steelPipeWCalculate (D, t);

        // All converted values pass LengthUnit.cm as their source unit and are rounded to the
        // current decimal count.
        items[5].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
        items[6].value = MathTools.RoundStr(UnitTools.ConvertMass(m), true);

        items[9].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix, LengthUnit.cm), true);
        items[10].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy, LengthUnit.cm), true);

        items[11].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(ix, LengthUnit.cm), true);
        items[12].value = MathTools.RoundStr(UnitTools.ConvertLengthIntoPropertyUnit(iy, LengthUnit.cm), true);

        items[13].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
        items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
    }

    /// <summary>
    /// This only validates and warns; propertyCalculate always runs afterwards, even when t is
    /// larger than D.
    /// </summary>
    private void inputsEnded(string value)
    {
        // The passed text is not used. D, t and density are re-read from the items, which lets all
        // three inputs share this handler.
        double D = 0;
        double t = 0;
        // This density is parsed only to check the custom entry's format. propertyCalculate takes
        // density from getDensity or from the custom input on its own.
        double density = 7.85;
        bool isOK = true;
        if (double.TryParse(items[0].value, out D) == false)
        {
            isOK = false;
        }
        if (double.TryParse(items[1].value, out t)==false)
        {
            isOK = false;
        }
        if (items[2].selectedIndex == 4)
        {
            if (double.TryParse(items[3].value, out density) == false)
            {
                isOK = false;
            }
        }

        // The thickness warning takes precedence. With D unparsable (so 0) and t = 5, t > D holds,
        // and the thickness alert shows instead of the format alert.
        if (t > D)
        {
            new InterfaceClass.AlertContainer("壁厚应比外径小", true);
        }
        else if (isOK==false)
        {
            new InterfaceClass.AlertContainer("有参数格式错误，\n自动处理为0",false);
        }
        
        propertyCalculate();
    }

    void dropdowns1Changed(int value)
    {
        // Index 4 is the custom density entry, so its input is shown only then. Recalculation
        // picks up the new density either way.
        if (value == 4)
        {
            items[3].setAvtive(true);
        }
        else
        {
            items[3].setAvtive(false);
        }

        propertyCalculate();
    }
    //下拉菜单绑定关联 头尺寸计算
    void dropdowns2Changed(int index)
    {
        // Mode 0 hides the axis dropdown and asks for a length L in m. Mode 1 asks for Lo in m and
        // any higher index for a distance c in cm, both with the axis dropdown shown.
        InterfaceClass.GameInput2 input = items[18] as InterfaceClass.GameInput2;
        
        if (index == 0)
        {
            //长度
            items[17].setAvtive(false);

            input.label1.text = "长度";
            input.titleLb.text = "L";
            input.label2.text = "m";
        }
        else if (index == 1)
        {
            items[17].setAvtive(true);

            input.label1.text = "计算长度";
            input.titleLb.text = "Lo";
            input.label2.text = "m";
        }
        else
        {
            items[17].setAvtive(true);

            input.label1.text = "平移距离";
            input.titleLb.text = "c";
            input.label2.text = "cm";
        }
        return;
    }

    #endregion

    #region 设置面板的事件实现，功能模块分离

    private void settingsToggles1Changed(bool value)
    {
        // Stored globally so the pop-up is seeded with it the next time Start runs.
        InterfaceClass.SettingParas.isShowUnit = value;
        foreach (InterfaceClass.GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new InterfaceClass.AlertContainer("参数设置成功", false);
    }

    private void settingsInputEnded(string valueStr)
    {
        // A non-integer entry is ignored with no alert. An integer outside 0–10 is rejected, and
        // the field is reset to the stored count.
        int decimalCount = 0;

        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                InterfaceClass.SettingParas.Decimal = decimalCount;
                propertyCalculate();
                new InterfaceClass.AlertContainer("参数设置成功", false);
            }
            else
            {
                new InterfaceClass.AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + InterfaceClass.SettingParas.Decimal);
            }
        }
    }

    private void settingsDropdowns1Changed(int value)
    {
        // The index is cast straight to LengthUnit, so the entries must follow the enum order.
        // Only the area label depends on this unit, so only item 5 is relabelled.
        InterfaceClass.SettingParas.areaUnit = (LengthUnit)value;
        propertyCalculate();

        items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
    }


    private void settingsDropdowns2Changed(int value)
    {
        // The moment, radius and modulus labels all use the property unit, so items 9–14 are
        // relabelled.
        InterfaceClass.SettingParas.propertyUnit = (LengthUnit)value;
        propertyCalculate();

        items[9].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
        items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
        items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
        items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
    }

    private void settingsDropdowns3Changed(int value)
    {
        // The index is cast straight to MassUnit, so the entries must follow that enum's order.
        InterfaceClass.SettingParas.massUnit = (MassUnit)value;
        propertyCalculate();

        items[6].setUnitLbContent(UnitTools.MassUnitStr + "/m");
    }

    #endregion

    #region 收藏读取的实现
    public void saveFile(string fileName)
    {
        // The fileName argument is not used. The path comes from the screen code and the current
        // file time, so each save gets a new file.
        XmlDocument doc = new XmlDocument();
        string saveDate = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName + "." + saveDate + ".xml";

        //设置根节点
        XmlElement root = doc.CreateElement("SaveFile");
        // The bookmark name is built from the raw D and t text, for example Φ100×10.
        root.SetAttribute("FileName", "Φ" + items[0].value + "×" + items[1].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", typeStr);
        root.SetAttribute("SpriteStr", spriteStr);
        root.SetAttribute("Date", saveDate);
        doc.AppendChild(root);



        //声明要存储的xml文件根目录下的节点Item，以及其下面包含的Item个数
        foreach (InterfaceClass.GameItem item in items)
        {
            // One Item element per scene item, in items order. loadFile maps children back by
            // position, so the item order from Xmls/51 must be the same when saving and when
            // loading.
            XmlElement itemRoot = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(itemRoot));
        }

        doc.Save(path);
        new InterfaceClass.AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);

    }

    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }

        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the document are not fetched while it loads.
        doc.XmlResolver = null;
        // fileName is appended directly to persistentDataPath, so it must carry its own leading
        // separator.
        string saveURI = Application.persistentDataPath + fileName;
        doc.Load(saveURI);

        XmlNodeList itemRootNodeList = doc.SelectSingleNode("SaveFile").ChildNodes; //点向下一层首先选中子节点
        int count = itemRootNodeList.Count;
        // The count comes from the file, so the file must not hold more Item children than items
        // has entries.
        for (int i = 0; i < count; i++)
        {
            items[i].loadXmlNode(itemRootNodeList[i]);
        }

        // Cleared so a later Start of this scene does not load the same bookmark again.
        InterfaceClass.SettingParas.fileName = string.Empty;
        new InterfaceClass.AlertContainer("文件已加载成功", false);
    }
    #endregion
}
