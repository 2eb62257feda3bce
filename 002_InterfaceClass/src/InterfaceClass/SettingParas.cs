/*
 * Holds app-wide settings as statics and writes each change to PlayerPrefs from the property
 * setters. The three flags keep private backing fields, while Decimal and the four unit settings
 * keep their value in MathTools and UnitTools. Code reading those classes therefore sees the same
 * setting. loadPlayPrefs copies saved values back into those stores without going through the
 * setters. It must run before the settings are read, and keys absent from PlayerPrefs keep their
 * defaults.
 */
using System;
using UnityEngine;
using Algorithm;

namespace InterfaceClass
{
    public static class SettingParas
    {
        /// <summary>
        /// 系统设置参数
        /// </summary>
        public static float delayInterval = 0.0f;                                       //显示注释的延迟时间

        public static string officialUrl = "http://weibo.com/exampleofficial";          //官方的 微博主页

        public static float duration = 0.5f;                                            //Tooltip请求到显示的延迟时间
        public static float fadeTime = 20f;                                             //提示框自动淡出时间

        public static string fileName = string.Empty;                                   //当前打开的文件名

        /// <summary>
        /// Default true. The input rows also read this while building, to hide their unit labels.
        /// </summary>
        private static bool m_isShowUnit = true;                                        //是否显示单位
        public static bool isShowUnit
        {
            get
            {
                return m_isShowUnit;
            }
            set
            {
                m_isShowUnit = value;
                // bool.ToString stores "True" or "False", the exact strings that loadPlayPrefs
                // compares against.
                PlayerPrefs.SetString("isShowUnit", value.ToString());
            }
        }
        private static bool m_isSeniorAccount = false;                                  //是否显示高级选项
        public static bool isSeniorAccount
        {
            get
            {
                return m_isSeniorAccount;
            }
            set
            {
                m_isSeniorAccount = value;
                PlayerPrefs.SetString("isSeniorAccount", value.ToString());
            }
        }
        private static bool m_isAutoSave = false;                                       //是否自动保存文件，当isSeniorAccount生效时才能获取本参数所保存的值
        /// <summary>
        /// 是否自动保存文件，当高级用户模式开启时有效
        /// </summary>
        public static bool isAutoSave
        {
            get
            {
                // Reports false while senior mode is off, but the stored flag is kept, so
                // switching senior mode back on restores the saved choice.
                if (!isSeniorAccount) { return false; }
                else { return m_isAutoSave; }

            }
            set
            {
                // Stored and saved even while senior mode is off.
                m_isAutoSave = value;
                PlayerPrefs.SetString("isAutoSave", value.ToString());
            }
        }


        /// <summary>
        /// 获取设置位数
        /// </summary>
        public static int Decimal                                                         //计算位数
        {
            get
            {
                // There is no separate field; the value lives in MathTools.Decimal.
                return MathTools.Decimal;
            }
            set
            {
                MathTools.Decimal = value;
                PlayerPrefs.SetInt("Decimal", value);
            }
        }

        /// <summary>
        /// 尺寸的长短单位
        /// </summary>
        public static LengthUnit sizeUnit                                       //长短单位
        {
            get
            {
                return UnitTools.SectionSizeUnit;
            }
            set
            {
                UnitTools.SectionSizeUnit = value;
                // Saved as the enum's integer value and cast back to LengthUnit in loadPlayPrefs.
                PlayerPrefs.SetInt("SectionSizeUnit", (int)value);
            }
        }
        /// <summary>
        /// 表示面积的长短单位
        /// </summary>
        public static LengthUnit areaUnit
        {
            get
            {
                return UnitTools.SectionAreaUnit;
            }
            set
            {
                UnitTools.SectionAreaUnit = value;
                // The area unit is kept apart from the size unit, so the two can differ.
                PlayerPrefs.SetInt("SectionAreaUnit", (int)value);
            }
        }
        /// <summary>
        /// 惯性矩长短单位
        /// </summary>
        public static LengthUnit propertyUnit                                   //惯性矩的单位                                                            
        {
            get
            {
                return UnitTools.SectionPropertyUnit;
            }
            set
            {
                UnitTools.SectionPropertyUnit = value;
                PlayerPrefs.SetInt("SectionPropertyUnit", (int)value);
            }
        }
        /// <summary>
        /// 质量的长短单位
        /// </summary>
        public static MassUnit massUnit                                         //质量单位
        {
            get
            {
                return UnitTools.MassUnit;
            }
            set
            {
                UnitTools.MassUnit = value;
                // MassUnit is saved by its integer value, like the length units.
                PlayerPrefs.SetInt("MassUnit", (int)value);
            }
        }

        /// <summary>
        /// 从文件中读取数据
        /// </summary>
        public static void loadPlayPrefs()                                          //加载本地化参数设置
        {
            // Loading does not depend on call order among keys. Each key is checked on its own,
            // and a missing one leaves the current value untouched.
            if (PlayerPrefs.HasKey("isSeniorAccount"))
            {
                string isSen = PlayerPrefs.GetString("isSeniorAccount");
                // Any stored string other than exactly "True" reads as false.
                if (isSen == "True")
                {
                    // Backing fields are set directly, so loading does not write the same values
                    // back to PlayerPrefs.
                    m_isSeniorAccount = true;
                }
                else
                {
                    m_isSeniorAccount = false;
                }
            }
            if (PlayerPrefs.HasKey("isAutoSave"))
            {
                string isAuto = PlayerPrefs.GetString("isAutoSave");
                if (isAuto == "True")
                {
                    m_isAutoSave = true;
                }
                else
                {
                    m_isAutoSave = false;
                }
            }
            if (PlayerPrefs.HasKey("isShowUnit"))
            {
                string isShow = PlayerPrefs.GetString("isShowUnit");
                if (isShow == "True")
                {
                    m_isShowUnit = true;
                }
                else
                {
                    m_isShowUnit = false;
                }
            }

            if(PlayerPrefs.HasKey("Decimal"))
            {
                // Goes straight into MathTools, bypassing the Decimal setter and its save.
                MathTools.Decimal = PlayerPrefs.GetInt("Decimal");
            }

            if(PlayerPrefs.HasKey("SectionPropertyUnit"))
            {
                // The cast is unchecked, so any stored integer is accepted as a LengthUnit value.
                UnitTools.SectionPropertyUnit = (LengthUnit)PlayerPrefs.GetInt("SectionPropertyUnit");
            }
            if(PlayerPrefs.HasKey("SectionAreaUnit"))
            {
                UnitTools.SectionAreaUnit = (LengthUnit)PlayerPrefs.GetInt("SectionAreaUnit");
            }
            if(PlayerPrefs.HasKey("SectionSizeUnit"))
            {
                UnitTools.SectionSizeUnit = (LengthUnit)PlayerPrefs.GetInt("SectionSizeUnit");
            }
            if(PlayerPrefs.HasKey("MassUnit"))
            {
                UnitTools.MassUnit = (MassUnit)PlayerPrefs.GetInt("MassUnit");
            }
        }
        /// <summary>
        /// 获取尺寸的单位字符
        /// </summary>
        public static string sizeUnitStr
        {
            get
            {
                // Returns the selected enum member's name, or an empty string when units are
                // hidden, so unit suffixes disappear from texts that use it.
                if (isShowUnit)
                    return UnitTools.SectionSizeUnit.ToString();
                else return string.Empty;
            }
        }
        /// <summary>
        /// 获取性质的单位字符
        /// </summary>
        public static string propertyUnitStr
        {
            get
            {
                // Follows the same show-or-empty rule, for the property unit.
                if (isShowUnit)
                    return UnitTools.SectionPropertyUnit.ToString();
                else return string.Empty;
            }
        }
    }
}
