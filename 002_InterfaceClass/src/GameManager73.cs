/*
 * Drives the wire-rope scene. Start fills the fixed fields from the shared XML node held by
 * GameManagerHelper, takes the node's ID from that node, and uses the ID to choose which
 * core-material and tensile-strength options the two dropdowns offer. The strength dropdown shows
 * or hides a custom-strength input. The calculate button turns the selected labels back into a
 * material enum and an MPa value and passes them, with the load, the ID and the min/max D range,
 * to WireRopeCalculation. The settings panel, save and return handlers write to the global
 * SettingParas and GameManagerHelper state.
 */
using System.Collections.Generic;
using System.Xml;
using InterfaceClass;
using Algorithm;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;

public class GameManager73 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl
{
    #region Variables

    /// <summary>
    /// Scene widgets built from the Xmls/73 layout and addressed by fixed index: 0–2 show the
    /// node's Type, g and D, 5 is the load input, 6 the core-material dropdown, 7 the
    /// strength-grade dropdown and 8 the custom-strength input.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;

    private string m_typeStr;
    private string m_spriteStr;

    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so every scene manager sees the same
    /// selected node; attributrs re-reads its attributes on each access.
    /// </summary>
    private XmlNode node { get { return GameManagerHelper.node; } set { GameManagerHelper.node = value; } }
    private XmlAttributeCollection attributrs { get { return node.Attributes; } }

    /// <summary>
    /// ID picks the option sets in Start and is passed on to the calculation; minD and maxD are the
    /// two ends of the node's D range.
    /// </summary>
    private int ID;
    private double minD, maxD;
    #endregion

    #region Methods MonoBehaviour

    private void Start()
    {
        Umeng.Analytics.Event("钢丝绳");
        currentName = "73";
        Transform mainTransform = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        // loadGameItems must run before the two ID switches below, because it is the only place
        // ID, minD and maxD are set; with ID still 0 both switches fall to default.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);

        // Registered on the strength dropdown so that choosing the custom entry toggles the
        // custom-strength input.
        items[7].addListiner(dropdowns1Changed);

        // The custom-strength input starts hidden and appears only while the custom entry is
        // selected.
        items[8].setAvtive(false);
        List<string> strList = new List<string>();
        // An ID outside every case adds no core options, so the material dropdown stays empty and
        // the calculation keeps the SyntheticFiber default.
        switch (ID)
        {
            case 1:
            case 2:
            case 3:
            case 13:
                strList.Add("钢芯");
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 18:
            case 20:
            case 21:
            case 22:
            case 24:
                strList.Add("天然纤维芯");
                strList.Add("合成纤维芯");
                strList.Add("钢芯");
                break;
            case 11:
            case 12:
                strList.Add("纤维芯");
                strList.Add("钢芯");
                break;
            case 14:
            case 15:
            case 16:
            case 19:
            case 23:
            case 25:
                strList.Add("天然纤维芯");
                strList.Add("合成纤维芯");
                break;
            case 17:
                strList.Add("纤维芯");
                break;
            default:
                break;
        }
        // The labels added here must match the case labels in calculateBtnClicked exactly, or the
        // material falls back to SyntheticFiber.
        items[6].gameObject.GetComponentInChildren<Dropdown>().AddOptions(strList);
        strList = new List<string>();
        switch (ID)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 7:
            case 8:
            case 12:
            case 24:
                strList.Add("1570MPa");
                strList.Add("1670MPa");
                strList.Add("1770MPa");
                strList.Add("1870MPa");
                break;
            case 5:
            case 6:
            case 9:
            case 10:
            case 11:
            case 13:
            case 17:
                strList.Add("1570MPa");
                strList.Add("1670MPa");
                strList.Add("1770MPa");
                strList.Add("1870MPa");
                strList.Add("1960MPa");
                strList.Add("2160MPa");
                break;
            case 14:
            case 15:
            case 16:
            case 25:
                strList.Add("1470MPa");
                strList.Add("1570MPa");
                strList.Add("1670MPa");
                strList.Add("1770MPa");
                break;
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                strList.Add("1570MPa");
                strList.Add("1670MPa");
                strList.Add("1770MPa");
                strList.Add("1870MPa");
                strList.Add("1960MPa");
                break;
            default:
                break;
        }
        // The custom entry is appended after the switch, so it is always the last option, even for
        // an ID with no listed grades.
        strList.Add("自定义");
        items[7].gameObject.GetComponentInChildren<Dropdown>().AddOptions(strList);

        // Settings panel items: 0 is the show-units toggle and 1 is the decimal-places input, both
        // preset from SettingParas.
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);
    }

    #endregion

    #region Methods IReturnCtrl

    public void returnBtnClicked()
    {
        // Stores this scene's name so the main scene can return to the same entry.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    #endregion

    #region Methods ICalculateCtrl

    private void dropdowns1Changed(int index)
    {
        GameDropDown2 dropdown = items[7] as GameDropDown2;
        // Checks the selected text rather than the index, because the custom entry's index depends
        // on how many grades the ID added.
        if (dropdown.value == "自定义")
        {
            items[8].setAvtive(true);
        }
        else
        {
            items[8].setAvtive(false);
        }
    }

    #endregion

    #region Methods IHelpCtrl

    public void setInstructElements()
    {
    }

    #endregion

    #region Methods ICalculateCtrl

    public void calculateBtnClicked()
    {
        // 载荷
        double D = 0;
        // A load that does not parse becomes 0 rather than stopping the calculation.
        double.TryParse(items[5].value, out D);

        // 绳芯材料
        WireRopeCalculation.WireRopeMaterial ropeMaterialValue = WireRopeCalculation.WireRopeMaterial.SyntheticFiber;
        // "纤维芯" and "合成纤维芯" both map to SyntheticFiber; an unknown label keeps that default.
        switch (items[6].value)
        {
            case "纤维芯":
            case "合成纤维芯":
                ropeMaterialValue = WireRopeCalculation.WireRopeMaterial.SyntheticFiber;
                break;
            case "天然纤维芯":
                ropeMaterialValue = WireRopeCalculation.WireRopeMaterial.NaturalFiber;
                break;
            case "钢芯":
                ropeMaterialValue = WireRopeCalculation.WireRopeMaterial.SteelCore;
                break;
            default:
                break;
        }

        // 钢丝绳公称抗拉强度
        double R0 = 0;
        // The grade label is turned back into its MPa number; a custom value that does not parse,
        // or an unknown label, leaves R0 at 0.
        switch (items[7].value)
        {
            case "1470MPa":
                R0 = 1470;
                break;
            case "1570MPa":
                R0 = 1570;
                break;
            case "1670MPa":
                R0 = 1670;
                break;
            case "1770MPa":
                R0 = 1770;
                break;
            case "1870MPa":
                R0 = 1870;
                break;
            case "1960MPa":
                R0 = 1960;
                break;
            case "2160MPa":
                R0 = 2160;
                break;
            case "自定义":
                double.TryParse(items[8].value, out R0);
                break;
            default:
                break;
        }

        WireRopeCalculation wireRopeCalculation = new WireRopeCalculation();
        // A new calculator is created on every click; all of its inputs are passed in explicitly.
        string resultStr = wireRopeCalculation.resultOutput(ID, ropeMaterialValue, R0, D, minD, maxD);
        // The label is emptied first so that DOText types the result in from blank over one
        // second.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1f);

    }

    #endregion

    #region Methods IClearCtrl

    public void clearBtnClicked()
    {
        // Fades out the load and custom-strength inputs and the result label through their
        // LabelCtrl components.
        items[5].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        items[8].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region Methods inherited from ISetCtrl

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // The flag is stored globally and then applied to every item, so other scenes pick it up
        // as well.
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功",false);
    }

    /// <summary>
    /// 设置面板的组件监听器
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int decimalCount = 0;
        // Input that is not an integer is ignored with no alert and no reset; an integer from 0 to
        // 10 is stored, and a value such as 12 shows an error alert.
        if (int.TryParse(valueStr, out decimalCount))
        {
            if (decimalCount >= 0 && decimalCount <= 10)
            {
                SettingParas.Decimal = decimalCount;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10",true);
                // Puts the last accepted value back into the field so it does not keep showing the
                // rejected number.
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    public void saveFile(string fileName)
    {
        // 获取XML文档对象
        XmlDocument doc = new XmlDocument();
        // 获取系统时间（1601年1月1日开始到现在的100纳秒间隔数）
        string dateStr = System.DateTime.Now.ToFileTime().ToString();
        // 拼字符串，用于创建文件
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";
        // 创建根节点对象
        XmlElement root = doc.CreateElement("SaveFile");
        // Only root attributes are written, so the file records which scene and node to reopen and
        // not the inputs; the file name is "73." plus the DateTime.ToFileTime count, which keeps
        // saves separate.
        root.SetAttribute("FileName", "钢丝绳" + attributrs["Type"].Value);
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", dateStr);
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
        doc.AppendChild(root);

        doc.Save(path);
        new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
    }

    public void loadFile(string fileName)
    {
        // An empty name means no file was requested, and the method returns without an alert.
        if (fileName == string.Empty)
        {
            return;
        }
        new AlertContainer("文件已加载成功", false);
        // Clearing the global name means the next scene Start that calls loadFile sees it empty
        // and does not announce another load.
        SettingParas.fileName = string.Empty;
    }

    /// <summary>
    /// 根据节点信息填充界面
    /// </summary>
    /// <param name="node"></param>
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attrs = node.Attributes;
        items[0].value = attrs["Type"].Value;
        items[1].value = attrs["g"].Value;
        items[2].value = attrs["D"].Value;
        // int.Parse throws if the ID attribute is missing or not an integer.
        ID = int.Parse(attrs["ID"].Value);

        string value = attrs["D"].Value;
        // D is stored as a range such as "6~12", which splits into minD 6 and maxD 12; a part that
        // does not parse leaves its bound at 0.
        string[] strs = value.Split(new char[] { '~' });
        double.TryParse(strs[0], out minD);
        double.TryParse(strs[1], out maxD);

        // The load input starts at the lower end of the D range.
        items[5].value = minD + string.Empty;
    }

    #endregion

    #region Properties 

    /// <summary>
    /// Hold the strings that saveFile writes as TypeStr and SpriteStr; this class only reads them.
    /// </summary>
    public string typeStr { get { return m_typeStr; } set { m_typeStr = value; } }
    public string spriteStr { get { return m_spriteStr; } set { m_spriteStr = value; } }

    #endregion
}
