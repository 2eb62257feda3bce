/*
 * Computes a reference mass per 100 m and a minimum breaking force for a wire rope and formats
 * both as text. The inputs are a row of a coefficient table, the core material, the diameter and a
 * tensile factor. resultOutput refills the table and picks a mass factor and a force factor from
 * the row by material. It scales both by D², rounds them with processNumber and stores them in the
 * public fields m and T before building the message.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    /// <summary>
    /// Each instance keeps the table; m and T hold the last results and are overwritten by every
    /// resultOutput call.
    /// </summary>
    public class WireRopeCalculation
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public WireRopeCalculation()
        {
            // The list starts empty and is filled only by setKs, which resultOutput calls before
            // any lookup.
            ks = new List<double[]>();
        }

        /// <summary>
        /// 缆索参数
        /// </summary>
        private List<double[]> ks;

        /// <summary>
        /// 设置缆索参数
        /// </summary>
        private void setKs()
        {
            // Clearing first keeps exactly 25 rows, since setKs runs on every resultOutput call.
            ks.Clear();
            // Each row holds five factors: [0] natural-fibre mass, [1] synthetic-fibre mass, [2]
            // steel-core mass, [3] breaking factor for both fibre cores, and [4] steel-core
            // breaking factor. A 0.000 entry gives 0 for that material in that row.
            ks.Add(new double[] { 0.000, 0.000, 0.522, 0.000, 0.540 });
            ks.Add(new double[] { 0.000, 0.000, 0.507, 0.000, 0.530 });
            ks.Add(new double[] { 0.000, 0.000, 0.501, 0.000, 0.490 });
            ks.Add(new double[] { 0.351, 0.344, 0.387, 0.332, 0.359 });
            ks.Add(new double[] { 0.36860, 0.35987, 0.40546, 0.330, 0.356 });
            ks.Add(new double[] { 0.380, 0.371, 0.418, 0.330, 0.356 });
            ks.Add(new double[] { 0.346, 0.337, 0.400, 0.295, 0.319 });
            ks.Add(new double[] { 0.361, 0.354, 0.398, 0.283, 0.306 });
            ks.Add(new double[] { 0.34629, 0.33368, 0.42195, 0.293, 0.346 });
            ks.Add(new double[] { 0.357, 0.344, 0.435, 0.293, 0.346 });
            ks.Add(new double[] { 0.390, 0.390, 0.430, 0.310, 0.328 });
            ks.Add(new double[] { 0.390, 0.390, 0.430, 0.308, 0.318 });
            ks.Add(new double[] { 0.000, 0.000, 0.460, 0.000, 0.360 });
            ks.Add(new double[] { 0.251, 0.231, 0.000, 0.209, 0.000 });
            ks.Add(new double[] { 0.318, 0.304, 0.000, 0.280, 0.000 });
            ks.Add(new double[] { 0.200, 0.185, 0.000, 0.180, 0.000 });
            ks.Add(new double[] { 0.410, 0.410, 0.000, 0.360, 0.000 });
            ks.Add(new double[] { 0.41200, 0.40400, 0.43700, 0.37500, 0.398 });
            ks.Add(new double[] { 0.37260, 0.36524, 0.000, 0.33120, 0.000 });
            ks.Add(new double[] { 0.405, 0.397, 0.429, 0.324, 0.34380 });
            ks.Add(new double[] { 0.405, 0.397, 0.429, 0.360, 0.382 });
            ks.Add(new double[] { 0.41715, 0.40891, 0.44187, 0.37080, 0.39346 });
            ks.Add(new double[] { 0.410, 0.402, 0.000, 0.360, 0.000 });
            ks.Add(new double[] { 0.351, 0.344, 0.400, 0.307, 0.332 });
            ks.Add(new double[] { 0.33072, 0.31616, 0.000, 0.29120, 0.000 });
        }

        #endregion

        /// <summary>
        /// 缆索的材料
        /// </summary>
        public enum WireRopeMaterial
        {
            /// <summary>
            /// 天然纤维芯
            /// </summary>
            NaturalFiber = 0,
            /// <summary>
            /// 合成纤维芯
            /// </summary>
            SyntheticFiber = 1,
            /// <summary>
            /// 钢芯
            /// </summary>
            SteelCore = 2
        }

        /// <summary>
        /// 计算结果
        /// </summary>
        public double m, T;

        /// <summary>
        /// 参考重量，最小破断拉力计算
        /// </summary>
        /// <param name="ID">编号</param>
        /// <param name="mat">材料</param>
        /// <param name="R0">抗拉系数</param>
        /// <param name="D">直径</param>
        /// <param name="minD">规范规定最小直径</param>
        /// <param name="maxD">规范规定最大直径</param>
        public string resultOutput(int ID, WireRopeMaterial mat, double R0, double D, double minD, double maxD)
        {
            setKs();
            // ID is 1-based, so IDs 1 to 25 map to rows 0 to 24.
            ID--;
            // Mass is k·D² and breaking force is k·D²·R0/1000. For example, ID 4, NaturalFiber, D
            // = 10 and R0 = 1770 give m = 0.351·100 = 35.1 and T = 0.332·100·1770/1000 = 58.764.
            switch(mat)
            {
                case WireRopeMaterial.NaturalFiber:
                    m = ks[ID][0] * D * D;
                    T = ks[ID][3] * D * D * R0 / 1000;
                    break;
                case WireRopeMaterial.SyntheticFiber:
                    m = ks[ID][1] * D * D;
                    T = ks[ID][3] * D * D * R0 / 1000;
                    break;
                case WireRopeMaterial.SteelCore:
                    m = ks[ID][2] * D * D;
                    T = ks[ID][4] * D * D * R0 / 1000;
                    break;
            }
            // Rounding depends on size, so 35.1 keeps one decimal and 58.764 becomes 58.8.
            m = processNumber(m);
            T = processNumber(T);
            string resMsg = "";
            // A diameter outside minD..maxD only adds a warning line; the values are still
            // computed and shown.
            if(D < minD || D > maxD)
            {
                resMsg += "注意：输入的直径D在规范规定以外\n\n";
            }
            resMsg += "参考重量：" + m + " kg/100m\n\n";
            resMsg += "最小破断拉力：" + T + " kN";
            return resMsg;
        }

        /// <summary>
        /// Values below 10 keep two decimals, below 100 one decimal, and below 1000 none. Larger
        /// values are divided by 10, rounded to a whole number and multiplied back, so 1234 becomes
        /// 123.4, then 123, then 1230. Zero and negative numbers fall into the first branch, where
        /// Math.Round uses its default midpoint-to-even rule.
        /// </summary>
        public static double processNumber(double number)
        {
            double result = 0.00;
            if(number / 10 < 1)
                result = Math.Round(number, 2);
            else if(number / 100 < 1)
                result = Math.Round(number, 1);
            else if (number / 1000 < 1)
                result = MathTools.Round(number, 0);
            else
                result = MathTools.Round(number / 10, 0) * 10;
            return result;
        }
    }
}
