/*
 * Computes a mass per metre from b, t and a density, and a total weight from a length, then shows
 * the result in the bottom label. Start builds the items from the "Xmls/24" layout, wires the b,
 * t, density-mode and density controls to unitMassCalculate, restores any pending favourite and
 * wires the settings panel. Each edit writes the mass per metre into items[7] as text. The
 * calculate button parses that text back and multiplies it by the length in items[10]. saveFile
 * writes every item to XML in array order, and loadFile feeds the nodes back to the items by the
 * same index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml;
using DG.Tweening;
using Umeng;
using Algorithm;
using InterfaceClass;

public class GameManager24 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    /// <summary>
    /// Controls built from the XML layout. Their indices are fixed by it: 1 and 2 are b and t, 3 is
    /// the density mode, 4 the density input, 7 the unit mass and 10 the length.
    /// </summary>
    GameItem[] items;
    PopContainerItem[] popItems;
    Text resultLb;

    /// <summary>
    /// Page key: it picks the "Xmls/24" layout, prefixes saved file names and is handed to
    /// MainManager.nodeID on return.
    /// </summary>
    string currentName;

    string m_typeStr;
    /// <summary>
    /// No assignment to this in the class except through the setter; its value is copied into every
    /// saved file.
    /// </summary>
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    string m_spriteStr;
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    void Start()
    {
        currentName = "24";
        Analytics.Event("热轧工具扁钢");
        Transform trans = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = trans.Find("BottomContainer/Label1").GetComponent<Text>();
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // The density input stays hidden until dropdowns1Changed receives index 1.
        items[4].setAvtive(false);
        items[7].setElementSpecialSize();
        //控件添加事件
        items[1].addListiner(inputsEnded);
        items[2].addListiner(inputsEnded);
        items[3].addListiner(dropdowns1Changed);
        items[4].addListiner(inputsEnded);

        //加载文件
        loadFile(SettingParas.fileName);
        //系统设置面板控件添加事件
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        //单位开关
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        //精度设置
        popItems[1].setElement(SettingParas.Decimal.ToString());
        popItems[1].addListiner(settingsInputEnded);
    }

    public void returnBtnClicked()
    {
        //记录当前界面，用于生成对应收藏栏快捷按钮
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void setInstructElements()
    {

    }

    public void calculateBtnClicked()
    {
        bool isOK = true;
        double length;
        // A failed parse already yields 0 through the out parameter; the flag only controls the
        // alert, and the weight is still computed with the zeros.
        if (!double.TryParse(items[10].value, out length))
        {
            length = 0;
            isOK = false;
        }
        double unitWeight;
        if (!double.TryParse(items[7].value, out unitWeight))
        {
            unitWeight = 0;
            isOK = false;
        }

        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }

        string str = WeightCalculation.weightCalculateStr(length, unitWeight);
        // Clearing first makes DOText type the new string from empty over one second instead of
        // tweening from the old text.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1, false);
    }

    public void clearBtnClicked()
    {
        items[10].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    void unitMassCalculate()
    {
        double b = 0;
        double t = 0;
        double density = 7.85;
        bool isOK = true;
        if (!double.TryParse(items[1].value, out b))
        {
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out t))
        {
            isOK = false;
        }
        // Index 0 keeps the default 7.85; any other index reads items[4]. For example, b=100, t=10
        // with index 0 passes (100, 10, 7.85) to flatSteelWeightCalculate.
        if (items[3].selectedIndex != 0)
        {
            if (!double.TryParse(items[4].value, out density))
            {
                isOK = false;
            }
        }

        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0", false);
        }
        double m = WeightCalculation.flatSteelWeightCalculate(b, t, density);
        // This rounded text is what calculateBtnClicked later parses as the unit weight, so its
        // format must stay parseable.
        items[7].value = m.RoundStr(false);
    }

    #region item回调

    void inputsEnded(string value)
    {
        unitMassCalculate();
    }
    void dropdowns1Changed(int value)
    {
        switch (value)
        {
            case 1:
                items[4].setAvtive(true);
                break;
            default:
                items[4].setAvtive(false);
                break;
        }
        unitMassCalculate();
    }

    void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Text that is not an integer is ignored with no alert. A number outside 0–10, such as 12,
        // raises a warning and resets the field to the stored Decimal.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }
    #endregion

    #region 收藏栏方法

    public void saveFile(string fileName)
    {
        //创建XML文档
        XmlDocument xmlDoc = new XmlDocument();

        // ToFileTime gives a count of 100-nanosecond ticks, so each save gets its own file name;
        // the same value is stored as Date.
        string date = System.DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        XmlElement root = xmlDoc.CreateElement("SaveFile");//创建根节点
        root.SetAttribute("FileName", "热轧工具扁钢" + items[1].value + "×" + items[2].value);//根节点的属性
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", date);
        xmlDoc.AppendChild(root);
        // Array order here is the contract loadFile uses to match child nodes to items.
        foreach (var item in items)
        {
            XmlElement eItem = xmlDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(eItem));
        }
        //保存XML文档
        xmlDoc.Save(filePath);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }
        //读取文件
        //创建XML文档
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the loader from fetching external DTDs or entities referenced by
        // the file.
        xmlDoc.XmlResolver = null;

        // No separator is added, so fileName must begin with one.
        string filePath = Application.persistentDataPath + fileName;

        xmlDoc.Load(filePath);
        //获取根节点下的所有子节点
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;
        int nodeCount = nodeList.Count;
        // The node count drives the loop. A file with more children than items throws, while fewer
        // children leave the remaining items as built.
        for (int i = 0; i < nodeCount; i++)
        {
            items[i].loadXmlNode(nodeList[i]);
        }

        // Clearing the shared name keeps the next page start from loading the same file again.
        SettingParas.fileName = string.Empty;
        new AlertContainer("文件已加载成功", false);
    }
    #endregion
}
