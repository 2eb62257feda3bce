/*
 * Runs one section-property input scene. Start creates the inputs and settings pop-up from the
 * layout named by currentName, loads a pending save file into the inputs and attaches the settings
 * callbacks. The calculate button parses four dimensions, warns only about parse failures and
 * types the SectionCalculation result into the bottom label. The settings callbacks update the
 * static SettingParas. saveFile and loadFile map item values to and from XML by array position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Xml;
using System;
using UnityEngine.Events;

using InterfaceClass;
using Algorithm;

/// <summary>
/// 之形截面性质计算场景
/// </summary>
public class GameManager812 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, IClearCtrl, ISaveCtrl, ICalculateCtrl
{
    /// <summary>
    /// Game场景所属节点
    /// </summary>
    public string typeStr { set; get; }
    /// <summary>
    /// Game场景选中item的spriteText标记
    /// </summary>
    public string spriteStr { set; get; }

    /// <summary>
    /// Inputs from the scene layout; items 1 to 4 hold the dimensions, and the save and load loops
    /// cover every item in order.
    /// </summary>
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private Text resultLb;

    private string currentName;//当前配置文件名称，用于生成新《存档》
    /// <summary>
    /// Holds the unit the inputs are expressed in, read from SettingParas when the component is
    /// created and updated after each unit change.
    /// </summary>
    private LengthUnit orgSizeUnit = SettingParas.sizeUnit;

    #region 场景初始化

    void Start()
    {
        currentName = "812";//设置当前场景名称

        Umeng.Analytics.Event("之形截面计算");
        //获取基本组件
        Transform mainContainerTransform = GameObject.Find("Canvas/MainContainer").transform;
        //获取结果输出文本并初始化
        resultLb = mainContainerTransform.Find("BottomContainer/Label1").GetComponent<Text>();

        //创建场景物品
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);

        // Called only once items is built, since it assigns items[i].value directly; it returns at
        // once when no file name is pending.
        loadFile(SettingParas.fileName);//加载存档文件

        //创建Pop配置选项
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + "");
        popItems[1].addListiner(settingsInputEnded);
        popItems[2].setElement((int)SettingParas.sizeUnit);
        popItems[2].addListiner(settingsDropdowns1Changed);
    }

    #endregion

    #region 日常Btn事件

    /// <summary>
    /// 返回Btn被点击时的回调函数
    /// </summary>
    public void returnBtnClicked()
    {
        // Written to a static before LoadScene, so the value is set when MainScene starts.
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }
    /// <summary>
    /// 设置Instruct中的Elements成员
    /// </summary>
    public void setInstructElements()
    {

    }

    #endregion

    #region 日常计算事件

    /// <summary>
    /// 计算Btn点击时的回调事件
    /// </summary>
    public void calculateBtnClicked()
    {
        // Any field that fails to parse is replaced by 0 and clears isOK; the other fields are
        // unaffected.
        bool isOK = true;
        double b, h, t, r;
        if (!double.TryParse(items[1].value, out b))//宽度
        {
            b = 0;
            isOK = false;
        }
        if (!double.TryParse(items[2].value, out h))//高度
        {
            h = 0;
            isOK = false;
        }
        if (!double.TryParse(items[3].value, out r))//过渡区域高度
        {
            r = 0;
            isOK = false;
        }
        if (!double.TryParse(items[4].value, out t))//过渡区域厚度
        {
            t = 0;
            isOK = false;
        }
        // Only parse failures raise an alert here; nothing compares the four dimensions, so every
        // parsed set goes straight to the calculation, e.g. "abc" for height becomes h = 0 plus
        // the format alert.
        if (!isOK)
        {
            AlertContainer alert = new AlertContainer("有参数格式错误，\n自动处理为0");
        }

        double[] elements = SectionCalculation.snakeSizePropertyCalculate(b, h, r, t);
        string resultStr = SectionCalculation.outputPropertyResults(elements,SettingParas.isShowUnit);

        // Clearing the label first lets DOText type the new result in from empty over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1, false, ScrambleMode.None);
    }
    /// <summary>
    /// 重置Btn点击时的回调事件
    /// </summary>
    public void clearBtnClicked()
    {
        foreach (GameItem item in items)
        {
            LabelCtrl[] labelCtrls = item.objTransform.GetComponentsInChildren<LabelCtrl>();
            foreach (LabelCtrl lb in labelCtrls)
            {
                lb.playFadeAnimation();
            }
        }
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    #endregion

    #region 其他功能方法

    /// <summary>
    /// Setting菜单中单位显示Toggle被改变的回调函数
    /// </summary>
    /// <param name="value"></param>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        items[1].setUnitLbActive(value);
        items[2].setUnitLbActive(value);
        items[3].setUnitLbActive(value);
        items[4].setUnitLbActive(value);
        new AlertContainer("参数设置成功");
    }
    /// <summary>
    /// Setting菜单中小数位确认后的回调函数
    /// </summary>
    /// <param name="valueStr"></param>
    private void settingsInputEnded(string valueStr)
    {
        int value = 0;
        // Input that is not an integer is dropped without a message; out-of-range values such as
        // 11 or -1 trigger an alert and put the stored Decimal back in the field.
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功");
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }
    /// <summary>
    /// Setting菜单中长度单位被改变后的回调函数
    /// </summary>
    /// <param name="value"></param>
    private void settingsDropdowns1Changed(int value)
    {
        // The global unit is set first, then each item gets the unit that was in effect before,
        // then the labels are refreshed. orgSizeUnit is advanced last so this call still passes
        // the old unit.
        SettingParas.sizeUnit = (LengthUnit)value;
        items[1].setItemsValueWithUnit(orgSizeUnit);
        items[2].setItemsValueWithUnit(orgSizeUnit);
        items[3].setItemsValueWithUnit(orgSizeUnit);
        items[4].setItemsValueWithUnit(orgSizeUnit);
        items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        items[4].setUnitLbContent(UnitTools.SectionSizeUnitStr);
        orgSizeUnit = SettingParas.sizeUnit;
    }

    #endregion

    #region 存档与读档
    /// <summary>
    /// 保存文件的方法
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // The file time names the file and fills Date, e.g. persistentDataPath//812.<ticks>.xml,
        // so saves never reuse a name.
        string dateStr = DateTime.Now.ToFileTime() + "";
        string path = Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";

        XmlElement ele = xmlDoc.CreateElement("SaveFile");
        ele.SetAttribute("FileName", "之形截面");
        ele.SetAttribute("Type", currentName);
        ele.SetAttribute("TypeStr", typeStr);
        ele.SetAttribute("SpriteStr", spriteStr);
        ele.SetAttribute("Date", dateStr);
        xmlDoc.AppendChild(ele);

        // Children are written in array order, which is the order loadFile assumes when it reads
        // them back.
        foreach (GameItem item in items)
        {
            XmlElement itemEle = xmlDoc.CreateElement("Item");
            ele.AppendChild(item.saveXmlElement(itemEle));
        }

        xmlDoc.Save(path);
    }
    /// <summary>
    /// 加载文件的方法
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        { return; }
        XmlDocument xmlDoc = new XmlDocument();
        string path = Application.persistentDataPath + fileName;
        xmlDoc.Load(path);
        XmlNode root = xmlDoc.SelectSingleNode("SaveFile");
        XmlNodeList gameItemNodeList = root.ChildNodes;
        int nodeCount = gameItemNodeList.Count;
        // The i-th child's Value attribute goes to items[i]; reordering children in the file
        // shifts values between fields.
        for (int i = 0; i < nodeCount; i++)
        {
            items[i].value = gameItemNodeList[i].Attributes["Value"].Value;
        }
        new AlertContainer("文件已加载成功");
        // Resetting the shared name stops the next scene start from loading the same file again.
        SettingParas.fileName = string.Empty;
    }
    #endregion
}
