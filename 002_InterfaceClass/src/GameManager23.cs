/*
 * Computes flat steel weight from user-entered dimensions rather than a shared section node. Width
 * b, thickness t and a standard or custom density feed unitMassCalculate on every edit, which
 * writes mass per metre into items[7]. The calculate button passes the length in items[10] and
 * that mass text to WeightCalculation. Saving serialises every item into an XML file, and Start
 * restores such a file into the already-built items by position. No account check is made.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager23 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    #region Properties
    /// <summary>
    /// Items by position: 1 width b, 2 thickness t, 3 density mode, 4 custom density, 7 mass per
    /// metre, 10 length.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;
    #endregion

    #region SaveFile Properties
    private string m_typeStr;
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
    private string m_spriteStr;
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
    #endregion

    #region MonoBehavivur
    // Use this for initialization
    void Start()
    {
        currentName = "23";
        Umeng.Analytics.Event("热轧扁钢");
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        //场景初始化
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // The custom density field starts hidden; dropdowns1Changed shows it for index 1.
        items[4].setAvtive(false);
        items[7].setElementSpecialSize();
        // Every dimension edit and the density dropdown lead to unitMassCalculate, so items[7]
        // follows the latest inputs.
        items[1].addListiner(inputsEnded);
        items[2].addListiner(inputsEnded);
        items[3].addListiner(dropdowns1Changed);
        items[4].addListiner(inputsEnded);

        //加载文件
        loadFile(SettingParas.fileName);

        //设置界面初始化
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Only the unit toggle and decimal count exist here; there are no unit dropdowns.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner(settingsInputEnded);
    }
    #endregion

    #region IReturnCtr 返回界面逻辑
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    #endregion

    #region ICalculateCtrl 计算界面逻辑
    public void setInstructElements()
    {
        

    }
    public void calculateBtnClicked()
    {
        bool isOK = true;
        double L;
        // A bad value becomes 0 and triggers a single alert, e.g. L "abc" with m "12.3" computes
        // with L = 0.
        if (!double.TryParse(items[10].value, out L))
        {
            L = 0;
            isOK = false;
        }
        double m;
        if (!double.TryParse(items[7].value, out m))
        {
            m = 0;
            isOK = false;
        }

        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0");
        }
        string result = WeightCalculation.weightCalculateStr(L, m);
        //显示
        resultLb.text = string.Empty;
        resultLb.DOText(result, 1f, false);
    }
    #endregion

    #region IClearCtrl 清空界面逻辑
    public void clearBtnClicked()
    {
        items[10].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }
    #endregion

    #region 扁钢密度计算
    private void unitMassCalculate()
    {
        double b = 0;
        double t = 0;
        // Used when items[3] is at index 0.
        double density = 7.85;
        bool isOK = true;
        // TryParse leaves 0 on failure, so the computation still runs after one alert.
        if (!double.TryParse(items[1].value, out b))
        {
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out t))
        {
            isOK = false;
        }
        // Any index other than 0 reads the custom density; a parse failure there sets density to 0.
        if (items[3].selectedIndex != 0)
        {
            if (!double.TryParse(items[4].value, out density))
            {
                isOK = false;
            }
        }
        if (!isOK)
        {
            new AlertContainer("有参数格式错误，\n自动处理为0");
        }
        double m = WeightCalculation.flatSteelWeightCalculate(b, t, density);
        // Stored as text with RoundStr(m, false); calculateBtnClicked parses this text back as m.
        items[7].value = MathTools.RoundStr(m, false);
    }
    private void inputsEnded(string value)
    {
        unitMassCalculate();
    }
    private void dropdowns1Changed(int value)
    {
        // Only index 1 shows the custom density field. The recalculation that follows makes the
        // mass match the new choice.
        if (value == 1)
        {
            items[4].setAvtive(true);
        }
        else
        {
            items[4].setAvtive(false);
        }
        unitMassCalculate();
    }
    #endregion

    #region ISettingCtrl 设置界面逻辑
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功");
    }
    /// <summary>
    /// Accepts 0 to 10. Nothing is redrawn, since items[7] changes only on the next input.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int vint = 0;
        if (int.TryParse(valueStr, out vint))
        {
            if (vint < 0 || vint > 10)
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
            else
            {
                SettingParas.Decimal = vint;
                new AlertContainer("参数设置成功");
            }
        }
    }
    #endregion

    #region ISaveCtrl 保存截面属性逻辑
    /// <summary>
    /// fileName is unused. The file is "23.&lt;ticks&gt;.xml" under persistentDataPath, and its
    /// FileName attribute joins the current b and t text, e.g. "40" and "5" give "40×5" after the
    /// prefix.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();
        string dateTimeStr = DateTime.Now.ToFileTime() + "";
        string path = Application.persistentDataPath + "//" + currentName + "." + dateTimeStr + ".xml";
        XmlElement root = doc.CreateElement("SaveFile");
        root.SetAttribute("FileName", "热轧扁钢" + items[1].value + "×" + items[2].value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateTimeStr);
        doc.AppendChild(root);
        //直接保存截面名称和规格
        foreach (var item in items)
        {
            XmlElement mXmlElement = doc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(mXmlElement));
        }
        doc.Save(path);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面");
    }
    #endregion

    #region ILoadCtrl 加载截面属性逻辑
    /// <summary>
    /// fileName is appended straight to persistentDataPath, so it must carry its own leading
    /// separator. XmlResolver = null stops the loader from fetching external resources. Child i of
    /// SaveFile goes to items[i], so the file must not have more children than items. Afterwards
    /// fileName is cleared so the next start does not reload it.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        string filePath = Application.persistentDataPath + @fileName;
        doc.Load(filePath);
        XmlNodeList itemNodeList = doc.SelectSingleNode("SaveFile").ChildNodes;
        int itemCount = itemNodeList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            items[i].loadXmlNode(itemNodeList[i]);
        }
        
        SettingParas.fileName = string.Empty;
        new AlertContainer("文件已加载成功");
    }
    #endregion
}
