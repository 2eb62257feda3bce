/*
 * Computes per-metre theoretical weights of steel pipe and flat bar from cross-section dimensions
 * and density, scales pipe weights by a wall-thickness coefficient for galvanized pipe, and turns
 * a length and unit weight into a total. The galvanized methods take the base weight from
 * steelPipeWeightCalculate. They then give an InterpolationTools instance a thickness array
 * through setParas and a matching coefficient array through setValues, and ask getValue for the
 * coefficient at t. Each ...CStr method repeats the same arrays to build a text explanation of the
 * coefficient, so text and weight agree only while both copies stay identical. getDensity supplies
 * values for the density parameters.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// 重量计算
    /// </summary>
    public static class WeightCalculation
    {
        #region 计算重量

        /// <summary>
        /// 计算重量
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="unitWeight">理论单位重量</param>
        /// <returns>计算结果</returns>
        public static double weightCalculate(double length, double unitWeight)
        {
            // The product of length and unitWeight is passed to UnitTools.ConvertMass tagged as
            // kg, so the product is treated as kilograms. For example, length 6 and unitWeight
            // 4.217 give 25.302 before conversion.
            double result;
            result = length * unitWeight;
            result = UnitTools.ConvertMass(result, MassUnit.kg);
            return result;
        }

        /// <summary>
        /// 计算重量（字符串）
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="unitWeight">理论单位重量</param>
        /// <returns>计算的表达式结果</returns>
        public static string weightCalculateStr(double length, double unitWeight)
        {
            double result;
            double resultInTon;
            result = length * unitWeight;
            result = UnitTools.ConvertMass(result, MassUnit.kg);
            // The ton figure comes from the raw product rather than the converted result, so it
            // stays in tons whatever unit ConvertMass hands back: 25.302 / 1000 = 0.025302.
            resultInTon = length * unitWeight / 1000;

            // The text holds a heading, the expression "length x unitWeight", the converted result
            // with UnitTools.MassUnitStr as its unit, and the ton value. Both numbers go through
            // MathTools.RoundStr with true.
            return "该型材重量为" + "\n" + length + "x" + unitWeight + "\n" + "=" + MathTools.RoundStr(result, true) + UnitTools.MassUnitStr + "\n" + "=" + MathTools.RoundStr(resultInTon, true) + "吨";
        }

        #endregion

        #region 圆钢管理论重量计算

        /// <summary>
        /// 圆钢管理论重量计算
        /// </summary>
        /// <param name="D">外径（mm）</param>
        /// <param name="t">壁厚（mm）</param>
        /// <param name="density">密度</param>
        /// <returns>圆钢管理论重量</returns>
        public static double steelPipeWeightCalculate(double D, double t, double density = 7.85)
        {
            double result;
            // π·(D−t)·t is the ring's cross-section area in mm², since π/4·(D² − (D−2t)²)
            // simplifies to π·t·(D−t). With D and t in mm and density in g/cm³, the product is
            // grams per metre; D = 60, t = 3 and density 7.85 give π·7.85·57·3 ≈ 4217.1.
            result = Math.PI * density * (D - t) * t;
            // Dividing by 1000 turns grams per metre into kilograms per metre, so the example
            // becomes about 4.217.
            result = result / 1000;
            return result;
        }

        #endregion

        #region 热镀锌圆钢管重量计算

        /// <summary>
        /// 直缝热镀锌圆钢管重量计算
        /// </summary>
        /// <param name="c">附加系数c</param>
        /// <param name="type">精度（1，2，3）</param>
        /// <param name="D">外径（mm）</param>
        /// <param name="t">壁厚（mm）</param>
        /// <param name="density">密度</param>
        /// <returns>直缝热镀锌圆钢管重量</returns>
        public static double galvanizedStraightSteelPipeWeightCalculate(out double c, int type, double D, double t, double density = 7.85)
        {
            // The base weight per metre comes from the plain pipe formula; the coefficient found
            // below only scales it.
            double weight = steelPipeWeightCalculate(D, t, density);

            // type picks one of three coefficient tables. Each table pairs 30 thicknesses from
            // setParas index by index with 30 coefficients from setValues, so both arrays must
            // keep equal length and matching order. A type other than 1, 2 or 3 sets no table.
            InterpolationTools tools = new InterpolationTools();
            switch(type)
            {
                case 1:
                    // The thickness axis in mm is the same in all three cases; only the
                    // coefficient arrays differ.
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.111, 1.096, 1.089, 1.084, 1.074, 1.067,
                                                   1.061, 1.054, 1.048, 1.044, 1.042, 1.038,
                                                   1.035, 1.033, 1.032, 1.030, 1.028, 1.027,
                                                   1.025, 1.024, 1.022, 1.020, 1.019, 1.017,
                                                   1.015, 1.013, 1.012, 1.011, 1.008, 1.010});
                    break;
                case 2:
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.082, 1.070, 1.065, 1.061, 1.054, 1.049,
                                                   1.044, 1.039, 1.035, 1.033, 1.031, 1.028,
                                                   1.026, 1.024, 1.023, 1.022, 1.020, 1.020,
                                                   1.018, 1.018, 1.016, 1.015, 1.014, 1.012,
                                                   1.011, 1.010, 1.009, 1.008, 1.006, 1.008});
                    break;
                case 3:
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.067, 1.057, 1.054, 1.050, 1.044, 1.040,
                                                   1.036, 1.032, 1.029, 1.027, 1.025, 1.023,
                                                   1.021, 1.020, 1.019, 1.018, 1.017, 1.016,
                                                   1.015, 1.014, 1.013, 1.012, 1.011, 1.010,
                                                   1.009, 1.008, 1.007, 1.007, 1.004, 1.010});
                    break;
            }
            // c is read at wall thickness t and also returned through the out parameter so callers
            // can show it. For example, table 1 pairs t = 3.0 with 1.044, so a 4.217 kg/m pipe
            // becomes about 4.402.
            c = tools.getValue(t);
            return weight * c;
        }

        /// <summary>
        /// Builds text naming the coefficient C for a thickness and precision grade, using the same
        /// three tables as galvanizedStraightSteelPipeWeightCalculate. If one copy changes alone,
        /// the C shown here no longer matches the c used in the weight.
        /// </summary>
        public static string galvanizedStraightSteelPipeCStr(int type, double t)
        {
            double c;
            // pre becomes the grade letter A, B or C for types 1 to 3 and stays empty for any
            // other type.
            string pre = "";
            InterpolationTools tools = new InterpolationTools();
            switch (type)
            {
                case 1:
                    pre = "A";
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.111, 1.096, 1.089, 1.084, 1.074, 1.067,
                                                   1.061, 1.054, 1.048, 1.044, 1.042, 1.038,
                                                   1.035, 1.033, 1.032, 1.030, 1.028, 1.027,
                                                   1.025, 1.024, 1.022, 1.020, 1.019, 1.017,
                                                   1.015, 1.013, 1.012, 1.011, 1.008, 1.010});
                    break;
                case 2:
                    pre = "B";
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.082, 1.070, 1.065, 1.061, 1.054, 1.049,
                                                   1.044, 1.039, 1.035, 1.033, 1.031, 1.028,
                                                   1.026, 1.024, 1.023, 1.022, 1.020, 1.020,
                                                   1.018, 1.018, 1.016, 1.015, 1.014, 1.012,
                                                   1.011, 1.010, 1.009, 1.008, 1.006, 1.008});
                    break;
                case 3:
                    pre = "C";
                    tools.setParas(new double[] { 1.2, 1.4, 1.5, 1.6, 1.8, 2.0,
                                                 2.2, 2.5, 2.8, 3.0, 3.2, 3.5,
                                                 3.8, 4.0, 4.2, 4.5, 4.8, 5.0,
                                                 5.4, 5.6, 6.0, 6.5, 7.0, 8.0,
                                                 9.0, 10.0, 11.0, 12.0, 12.7, 13.0});
                    tools.setValues(new double[] { 1.067, 1.057, 1.054, 1.050, 1.044, 1.040,
                                                   1.036, 1.032, 1.029, 1.027, 1.025, 1.023,
                                                   1.021, 1.020, 1.019, 1.018, 1.017, 1.016,
                                                   1.015, 1.014, 1.013, 1.012, 1.011, 1.010,
                                                   1.009, 1.008, 1.007, 1.007, 1.004, 1.010});
                    break;
            }
            c = tools.getValue(t);
            // The message gives the thickness in mm, the grade letter, the table's source and C. C
            // is printed unrounded in default double formatting.
            return "壁厚为" + t + "mm，精度为" + pre + "\n" + "根据《直缝电焊钢管 GB/T 13793-2008》，" + "\n"
                + "查表，得C=" + c;
        }

        #endregion

        #region 镀锌低压流体输送用圆钢管重量计算

        /// <summary>
        /// 热镀锌低压流体输送用圆钢管重量计算
        /// </summary>
        /// <param name="c">附加系数c</param>
        /// <param name="D">外径（mm）</param>
        /// <param name="t">壁厚（mm）</param>
        /// <param name="density">密度</param>
        /// <returns>镀锌低压流体输送用圆钢管重量</returns>
        public static double galvanizedlowPressureSteelPipeWeightCalculate(out double c, double D, double t, double density = 7.85)
        {
            // This follows the same scheme as the straight-seam method, but with a single table of
            // 30 thicknesses from 0.5 to 20.0 mm and no grade choice.
            double weight = steelPipeWeightCalculate(D, t, density);

            InterpolationTools tools = new InterpolationTools();
            tools.setParas(new double[] { 0.5, 0.6, 0.8, 1.0, 1.2, 1.4,
                                             1.6, 1.8, 2.0, 2.3, 2.6, 2.9,
                                             3.2, 3.6, 4.0, 4.5, 5.0, 5.4,
                                             5.6, 6.3, 7.1, 8.0, 8.8, 10.0,
                                             11.0, 12.5, 14.2, 16.0, 17.5, 20.0});
            tools.setValues(new double[] { 1.255, 1.112, 1.159, 1.127, 1.106, 1.091,
                                             1.080, 1.071, 1.064, 1.055, 1.049, 1.044,
                                             1.040, 1.035, 1.032, 1.028, 1.025, 1.024,
                                             1.023, 1.020, 1.018, 1.016, 1.014, 1.013,
                                             1.012, 1.010, 1.009, 1.008, 1.009, 1.006});
            // c goes out to the caller and also scales the base weight.
            c = tools.getValue(t);
            return weight * c;
        }

        /// <summary>
        /// Text counterpart of galvanizedlowPressureSteelPipeWeightCalculate; its arrays repeat
        /// that method's and must stay identical to them for the shown C to match.
        /// </summary>
        public static string galvanizedlowPressureSteelPipeCStr(double t)
        {
            double c;
            InterpolationTools tools = new InterpolationTools();
            tools.setParas(new double[] { 0.5, 0.6, 0.8, 1.0, 1.2, 1.4,
                                             1.6, 1.8, 2.0, 2.3, 2.6, 2.9,
                                             3.2, 3.6, 4.0, 4.5, 5.0, 5.4,
                                             5.6, 6.3, 7.1, 8.0, 8.8, 10.0,
                                             11.0, 12.5, 14.2, 16.0, 17.5, 20.0});
            tools.setValues(new double[] { 1.255, 1.112, 1.159, 1.127, 1.106, 1.091,
                                             1.080, 1.071, 1.064, 1.055, 1.049, 1.044,
                                             1.040, 1.035, 1.032, 1.028, 1.025, 1.024,
                                             1.023, 1.020, 1.018, 1.016, 1.014, 1.013,
                                             1.012, 1.010, 1.009, 1.008, 1.009, 1.006});
            c = tools.getValue(t);
            return "壁厚为" + t + "mm" + "\n" + "根据《低压流体输送用焊接钢管 GB/T 3091-2008》，" + "\n"
                + "查表，得C=" + c;
        }

        #endregion

        #region 扁钢重量计算

        /// <summary>
        /// 扁钢理论重量计算
        /// </summary>
        /// <param name="b">厚度（mm）</param>
        /// <param name="t">宽度（mm）</param>
        /// <param name="density">密度</param>
        /// <returns>扁钢理论重量</returns>
        public static double flatSteelWeightCalculate(double b, double t, double density = 7.85)
        {
            // b·t is the rectangular cross-section in mm²; the order of b and t does not change
            // the result. As in the pipe formula, multiplying by density in g/cm³ gives grams per
            // metre, and /1000 gives kilograms per metre: 40 × 4 × 7.85 / 1000 = 1.256.
            return b * t * density / 1000;
        }

        #endregion

        #region 获得材料密度

        /// <summary>
        /// 获得材料密度
        /// </summary>
        /// <param name="mode">模式</param>
        /// <returns>材料密度</returns>
        public static double getDensity(int mode)
        {
            // Mode 0 returns 7.85, the same value the weight methods use as their default, so
            // leaving out density equals passing getDensity(0).
            switch(mode)
            {
                case 0: //钢
                    return 7.85;
                case 1:
                    return 7.82;
                case 2:
                    return 7.93;
                case 3:
                    return 7.98;
                // Any unlisted mode returns 0, and a zero density makes every weight formula above
                // return 0.
                default:
                    return 0.00;
            }
        }

        #endregion

    }
}
