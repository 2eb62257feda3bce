/*
 * Adds the screen script named by ScriptName to this object when it wakes, and keeps in static
 * fields the data that screens pass to each other across scene loads.
 */
using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// GameScene的脚本：按ScriptName加上对应的计算界面脚本，并保存界面间传递的数据。
/// </summary>
public class GameManagerHelper : MonoBehaviour
{
    public static string ScriptName = string.Empty;     //要加载的界面脚本类名，如GameManager81
    public static XmlNode node;                         //从列表中选中的型钢数据
    public static int NodeIndex;                        //选中数据在列表中的序号
    public static int helpSpIndex;                      //当前显示的帮助图序号
    public static string HelpUrl = string.Empty;        //帮助说明的链接

    void Awake()
    {
        helpSpIndex = 0;
        gameObject.AddComponent(typeof(GameManagerHelper).Assembly.GetType(ScriptName));
    }
}
