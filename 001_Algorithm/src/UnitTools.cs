/*
 * Holds the program-wide unit settings as mutable static fields and converts values into them.
 * Every length conversion goes through millimetres: the value is multiplied up to mm by a per-unit
 * factor, then divided by the target setting's factor, with an nth-power quantity handled by
 * applying the linear factor n times. ConvertLength targets SectionSizeUnit, ConvertLength2
 * targets SectionAreaUnit, and the property, cube, fourth and sixth power methods target
 * SectionPropertyUnit; ConvertMass does the same through grams into MassUnit. Changing a setting
 * changes all later results, including momentOfInertiaMoveCalculate's.
 */
namespace Algorithm
{
    /// <summary>
    /// 单位转换工具类
    /// </summary>
    public static class UnitTools
    {
        #region 定义常规单位

        /// <summary>
        /// 截面尺寸的单位（b、b1、b2、d、d1、B、h、H、t等）
        /// </summary>
        public static LengthUnit SectionSizeUnit = LengthUnit.mm;

        /// <summary>
        /// 截面面积单位 cm
        /// </summary>
        public static LengthUnit SectionAreaUnit = LengthUnit.cm;

        /// <summary>
        /// 截面特性的单位（如Ix、Iy、Iz、wx、wy、wz、Ix0、Iy0、ix、iy等）
        /// </summary>
        public static LengthUnit SectionPropertyUnit = LengthUnit.cm;

        /// <summary>
        ///重量的单位（截面理论质量的单位）
        /// </summary>
        public static MassUnit MassUnit = MassUnit.kg;

        #endregion

        /// <summary>
        /// 截面长度单位的字符
        /// </summary>
        public static string SectionSizeUnitStr
        {
            get
            {
                // Only inch gets a short label, "in"; every other unit prints its enum name.
                if (SectionSizeUnit == LengthUnit.inch)
                {
                    return "in";
                }
                else
                {
                    return SectionSizeUnit.ToString();
                }
            }
        }
        /// <summary>
        /// 截面长度平方单位字符串
        /// </summary>
        public static string SectionAreaUnitStr
        {
            get
            {
                // Same labelling rule as SectionSizeUnitStr, applied to SectionAreaUnit.
                if (SectionAreaUnit == LengthUnit.inch)
                {
                    return "in";
                }
                else
                {
                    return SectionAreaUnit.ToString();
                }
            }
        }
        /// <summary>
        /// 截面特性单位字符串
        /// </summary>
        public static string SectionPropertyUnitStr
        {
            get
            {
                // Same labelling rule again, applied to SectionPropertyUnit.
                if (SectionPropertyUnit == LengthUnit.inch)
                {
                    return "in";
                }
                else
                {
                    return SectionPropertyUnit.ToString();
                }
            }
        }
        /// <summary>
        /// 质量单位字符串
        /// </summary>
        public static string MassUnitStr
        {
            get
            {
                // No special case here: the mass enum name is the label.
                return MassUnit.ToString();
            }
        }

        /// <summary>
        /// 长度单位转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit">原来的单位，默认mm</param>
        /// <returns></returns>
        public static double ConvertLength(double value, LengthUnit originalUnit = LengthUnit.mm)
        {
            // Example: 2 with originalUnit m becomes 2000 mm, then 200 if SectionSizeUnit is cm,
            // or stays 2000 with the default mm setting, since mm has no case in either switch.
            double mmValue = ConvertLengthIntomm(value,originalUnit);
            return ConvertLengthmmIntoSizeUnit(mmValue);
        }
        /// <summary>
        /// 长度单位转换，默认转换为cm
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        public static double ConvertLengthIntoPropertyUnit(double value, LengthUnit originalUnit = LengthUnit.cm)
        {
            // Defaults to cm in and, with default settings, cm out, so the value returns
            // unchanged; 5 cm with SectionPropertyUnit set to mm gives 50.
            double mmValue = ConvertLengthIntomm(value, originalUnit);
            return ConvertLengthmmIntoPropertyUnit(mmValue);
        }
        /// <summary>
        /// 面积单位转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        public static double ConvertLength2(double value, LengthUnit originalUnit = LengthUnit.cm)
        {
            // Example: 3 cm² becomes 300 mm² after two passes of the ×10 factor, then 3 with the
            // default cm area unit, or 0.0003 with m.
            double mmValue = ConvertLength2Intomm(value, originalUnit);
            return ConvertLength2mmIntoAreaUnit(mmValue);
        }
        /// <summary>
        /// 长度的三次方转mm值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        public static double ConvertLength3(double value, LengthUnit originalUnit = LengthUnit.cm)
        {
            // 1 cm³ becomes 1000 mm³, then is divided by the property unit factor three times.
            double mmValue = ConvertLength3Intomm(value, originalUnit);
            return ConvertLength3mmIntoPropertyUnit(mmValue);
        }
        /// <summary>
        /// 用于四次方，如惯性矩，抵抗矩计算等
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ConvertLength4(double value, LengthUnit originalUnit = LengthUnit.cm)
        {
            // Example: 1 cm⁴ becomes 10,000 mm⁴; with SectionPropertyUnit inch it is divided by
            // 25.4 four times, giving about 0.024.
            double mmValue = ConvertLength4Intomm(value, originalUnit);
            return ConvertLength4mmIntoPropertyUnit(mmValue);
        }
        /// <summary>
        /// 一些特定情况而设 如正六边形的Ix计算
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        public static double ConvertLength6(double value, LengthUnit originalUnit = LengthUnit.cm)
        {
            // Sixth power: 1 cm⁶ becomes 10⁶ mm⁶ before going back into SectionPropertyUnit.
            double mmValue = ConvertLength6Intomm(value, originalUnit);
            return ConvertLength6mmIntoPropertyUnit(mmValue);
        }
        /// <summary>
        /// 长度单位换算到mm
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="originalUnit">原来的单位</param>
        /// <returns></returns>
        private static double ConvertLengthIntomm(double value, LengthUnit originalUnit)
        {
            // Multiplies by the unit's size in millimetres. The switch has no default, so mm and
            // any other unit without a case pass the value through unchanged.
            switch (originalUnit)
            {
                case LengthUnit.cm:
                    value *= 10;
                    break;
                case LengthUnit.dm:
                    value *= 100;
                    break;
                case LengthUnit.m:
                    value *= 1000;
                    break;
                case LengthUnit.inch:
                    value *= 25.4;
                    break;
                case LengthUnit.ft:
                    value *= 304.8;
                    break;
            }
            return value;
        }
        /// <summary>
        /// 长度平方的单位换算成mm²
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        private static double ConvertLength2Intomm(double value, LengthUnit originalUnit)
        {
            // Each pass applies the linear factor once, so two passes give its square: ×100 for
            // cm, ×645.16 for inch.
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            return value;
        }
        /// <summary>
        /// 长度三次方换算成mm³
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        private static double ConvertLength3Intomm(double value, LengthUnit originalUnit)
        {
            // Three passes give the cube of the factor, ×1000 for cm.
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            return value;
        }
        private static double ConvertLength4Intomm(double value, LengthUnit originalUnit)
        {
            // Four passes give the fourth power of the factor, ×10,000 for cm.
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            return value;
        }
        /// <summary>
        /// 6次方转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        private static double ConvertLength6Intomm(double value, LengthUnit originalUnit)
        {
            // Six passes give the sixth power, ×10⁶ for cm.
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            value = ConvertLengthIntomm(value, originalUnit);
            return value;
        }

        /// <summary>
        /// mm转为截面尺寸单位的数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLengthmmIntoSizeUnit(double value)
        {
            // Inverse of ConvertLengthIntomm, keyed on the shared SectionSizeUnit rather than a
            // parameter; mm and uncased units leave the value as is.
            switch (SectionSizeUnit)
            {
                case LengthUnit.cm:
                    value /= 10;
                    break;
                case LengthUnit.dm:
                    value /= 100;
                    break;
                case LengthUnit.m:
                    value /= 1000;
                    break;
                case LengthUnit.inch:
                    value /= 25.4;
                    break;
                case LengthUnit.ft:
                    value /= 304.8;
                    break;
            }
            return value;
        }
        /// <summary>
        /// mm转为截面特性单位的数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLengthmmIntoPropertyUnit(double value)
        {
            // Same divisors as ConvertLengthmmIntoSizeUnit but keyed on SectionPropertyUnit, so
            // size and property results can be in different units.
            switch (SectionPropertyUnit)
            {
                case LengthUnit.cm:
                    value /= 10;
                    break;
                case LengthUnit.dm:
                    value /= 100;
                    break;
                case LengthUnit.m:
                    value /= 1000;
                    break;
                case LengthUnit.inch:
                    value /= 25.4;
                    break;
                case LengthUnit.ft:
                    value /= 304.8;
                    break;
            }
            return value;
        }
        /// <summary>
        /// mm2到Property单位转换
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLength2mmIntoPropertyUnit(double value)
        {
            // Two passes divide by the square of the property unit factor.
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            return value;
        }
        /// <summary>
        /// mm²转换为面积单位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLength2mmIntoAreaUnit(double value)
        {
            // The same switch runs twice to divide by the area unit factor squared: 300 mm² with
            // cm gives 300 / 10 / 10 = 3.
            switch (SectionAreaUnit)
            {
                case LengthUnit.cm:
                    value /= 10;
                    break;
                case LengthUnit.dm:
                    value /= 100;
                    break;
                case LengthUnit.m:
                    value /= 1000;
                    break;
                case LengthUnit.inch:
                    value /= 25.4;
                    break;
                case LengthUnit.ft:
                    value /= 304.8;
                    break;
            }
            switch (SectionAreaUnit)
            {
                case LengthUnit.cm:
                    value /= 10;
                    break;
                case LengthUnit.dm:
                    value /= 100;
                    break;
                case LengthUnit.m:
                    value /= 1000;
                    break;
                case LengthUnit.inch:
                    value /= 25.4;
                    break;
                case LengthUnit.ft:
                    value /= 304.8;
                    break;
            }
            return value;
        }

        /// <summary>
        /// mm³转为截面特性单位的数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLength3mmIntoPropertyUnit(double value)
        {
            // Three passes divide by the cube of the property unit factor: 1000 mm³ with cm gives
            // 1.
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            return value;
        }
        /// <summary>
        /// mm的4次方转为其他单位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLength4mmIntoPropertyUnit(double value)
        {
            // Four passes for fourth-power quantities: 10,000 mm⁴ with the cm setting gives 1.
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            return value;
        }
        /// <summary>
        /// mm的6次方转为其他单位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertLength6mmIntoPropertyUnit(double value)
        {
            // Six passes for sixth-power quantities: 10⁶ mm⁶ with the cm setting gives 1.
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            value = ConvertLengthmmIntoPropertyUnit(value);
            return value;
        }      

        /// <summary>
        /// 质量单位转换
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ConvertMass(double value, MassUnit originalUnit = MassUnit.kg)
        {
            // Mass uses grams as the hub. Example: 2 kg becomes 2000 g, then 0.002 if MassUnit is
            // t, or 2 with the default kg.
            double gvalue = ConvertMassIntog(value, originalUnit);
            return ConvertMassgIntoMassUnit(gvalue);
        }
        /// <summary>
        /// 质量单位转换为g
        /// </summary>
        /// <param name="value"></param>
        /// <param name="originalUnit"></param>
        /// <returns></returns>
        private static double ConvertMassIntog(double value, MassUnit originalUnit)
        {
            // Multiplies by grams per unit; a unit without a case passes through unchanged.
            switch (originalUnit)
            {
                case MassUnit.kg:
                    value *= 1000;
                    break;
                case MassUnit.t:
                    value *= 1000000;
                    break;
                case MassUnit.lb:
                    value *= 453.59237;
                    break;
                case MassUnit.lt:
                    value *= 1016046.9088;
                    break;
                case MassUnit.st:
                    value *= 907184.74;
                    break;
            }
            return value;
        }
        /// <summary>
        /// 计算类变量单位转换
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ConvertMassgIntoMassUnit(double value)
        {
            // Divides by the same per-unit gram factors, keyed on the shared MassUnit.
            switch (MassUnit)
            {
                case MassUnit.kg:
                    value /= 1000;
                    break;
                case MassUnit.t:
                    value /= 1000000;
                    break;
                case MassUnit.lb:
                    value /= 453.59237;
                    break;
                case MassUnit.lt:
                    value /= 1016046.9088;
                    break;
                case MassUnit.st:
                    value /= 907184.74;
                    break;
            }
            return value;
        }

    }
}
