/*
 * Computes plane-section properties for common shapes and formats them as display text. Each
 * *PropertyCalculate method returns five values: area, distance y from the centroidal axis to one
 * edge, moment of inertia about that axis, section modulus I / y and radius of gyration sqrt(I /
 * A); outputPropertyResults reads exactly that layout. Shape formulas work in whatever length unit
 * the inputs share, whereas the steel pipe helpers turn millimetre input into centimetre results.
 * momentOfInertiaMoveCalculate and the text builders depend on shared UnitTools and MathTools
 * settings.
 */
using System;
using System.Text;

namespace Algorithm
{
    /// <summary>
    /// 截面几何数据计算
    /// </summary>
    public static class SectionCalculation
    {
        #region 面积矩计算

        #region 惯性半徑
        public static double getRadiusOfInertia(double I,double A)
        {
            // Radius of gyration: I 400 and A 25 give 4, in the length unit of the inputs.
            return Math.Sqrt(I / A);
        }
        #endregion

        #region 长细比
        /// <summary>
        /// 长细比λ=l/i（单位：m 输出结果固定为cm）
        /// </summary>
        /// <param name="calcuateLen">计算长度</param>
        /// <param name="radius">惯性半径</param>
        /// <returns></returns>
        public static double slendernessRatioCalculate(double calcuateLen, double radius)
        {
            // calcuateLen is taken in metres and radius in centimetres, so radius / 100 brings
            // both to metres; 3 m and 2 cm give 3 / 0.02 = 150.
            return calcuateLen / (radius / 100);
        }

        public static string slendernessRatioCalculateStr(int mode,double calcuateLen, double radius)
        {
            double value = slendernessRatioCalculate(calcuateLen,radius);            
            string res = "";
            // Modes 1, 2 and 3 choose subscript x, y or u; any other mode leaves the subscript
            // empty but the string is still built.
            switch (mode)
            {
                case 1:
                    res = "x";
                    break;
                case 2:
                    res = "y";
                    break;
                case 3:
                    res = "u";
                    break;
            }
            // Subscripts are wrapped in the size markup from StaticFunctions, and the value is
            // rounded to MathTools.Decimal places.
            return "计算长细比为\nλ" + StaticFunctions.smallTextSize(res) + "=l" + StaticFunctions.smallTextSize("0") + "/i" + StaticFunctions.smallTextSize(res) + "\n=" + MathTools.Round(value);
        }
        #endregion

        #region 惯性矩平移计算
        /// <summary>
        /// 惯性矩平移计算公式 Ix'=Zf+Ac²=I0+Ac²
        /// </summary>
        /// <param name="I">该方向对y轴截面特性（截面特性以转换后的单位为准）</param>
        /// <param name="A">截面面积（截面特性以转换后的单位为准）</param>
        /// <param name="c">该方向y轴和截面形心轴之间的距离（截面特性以转换后的单位为准）</param>
        /// <returns></returns>
        public static double momentOfInertiaMoveCalculate(double I,double A,double c)
        {
            // Parallel-axis step: own inertia plus area times squared offset. Example: I 100, A
            // 10, c 2 give 140.
            double Ix = I + A * c * c;
            // ConvertLength4 treats the sum as cm^4, takes it to mm^4 and then into
            // SectionPropertyUnit; with the default cm setting the value returns unchanged, while
            // with mm 140 becomes 1,400,000.
            Ix = UnitTools.ConvertLength4(Ix);
            return Ix;
        }

        public static string momentOfInertiaMoveCalculateStr(int mode,double I, double A, double c)
        {
            double value = momentOfInertiaMoveCalculate(I, A, c);
            // Modes 1 and 2 label the result Ix' and Iy'; every other mode falls through to Iu'.
            if (mode == 1)
                return "Ix'=Ix+Ac²\n=" + MathTools.Round(value) + UnitTools.SectionPropertyUnit.ToString()+"^4";
            else if (mode == 2)
                return "Iy'=Iy+Ac²\n=" + MathTools.Round(value) + UnitTools.SectionPropertyUnit.ToString() + "^4";
            else
                return "Iu'=Iu+Ac²\n=" + MathTools.Round(value) + UnitTools.SectionPropertyUnit.ToString() + "^4";
        }
        #endregion

        #region 矩形截面展开矩

        /// <summary>
        /// 矩形截面计算公式 
        /// A = b x h
        /// y = h/2
        /// Ix = bxh³/12
        /// Wx = I/y
        /// ix = sqrt(Ix/A)
        /// </summary>
        /// <param name="b"></param>
        /// <param name="h"></param>
        public static double[] rectanglePropertyCalculate(double b,double h)
        {
            
            double[] res = new double[5];
            res[0] = b * h;
            res[1] = 0.5 * h;
            res[2] = b * h * h * h / 12;//mm^4
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 三角形展开矩
        public static double[] trianglePropertyCalculate(double b,double h)
        {
            double[] res = new double[5];
            res[0] = b * h * 0.5;
            // y is two thirds of the height, the centroid's distance from the apex, and bh³/36 is
            // about the centroidal axis parallel to the base. Example b 6, h 9: A 27, y 6, I
            // 121.5, W 20.25.
            res[1] = 2 * h / 3;
            res[2] = b * h * h * h / 36;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 梯形展开矩
        public static double[] trapezoidPropertyCalculate(double b1,double b2,double h)
        {
            double[] res = new double[5];
            res[0] = (b1 + b2) * h * 0.5;
            res[1] = (b1 + 2 * b2) * h / (3 * (b1 + b2));
            res[2] = (b1 * b1 + 4 * b1 * b2 + b2 * b2) * h * h * h / (36 * (b1 + b2));
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 钢管截面展开矩
        /// <summary>
        /// 国管截面计算公式 A = πd²/4 Ix=πd⁴/64=Wx*d/2
        /// </summary>
        /// <param name="d"></param>
        public static double[] circlePropertyCalculate(double d)
        {
            double[] res = new double[5];
            res[0] = Math.PI * d * d * 0.25;
            res[1] = 0.5 * d;
            res[2] = Math.PI * d * d * d * d / 64;//mm^4
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }

        public static double[] circularTubePropertyCalculate(double d, double d1)
        {
            double[] res = new double[5];
            // d is the outer and d1 the inner diameter; y uses the outer radius, and d1 of 0
            // reproduces the solid circle.
            res[0] = Math.PI * (d * d - d1 * d1) * 0.25;
            res[1] = 0.5 * d;
            res[2] = Math.PI * (d * d * d * d - d1 * d1 * d1 * d1) / 64;//mm^4
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 矩形管截面展开矩
        /// <summary>
        /// 矩形管截面 
        /// </summary>
        /// <param name="B">外宽度</param>
        /// <param name="H">外高度</param>
        /// <param name="b">内宽度</param>
        /// <param name="h">内高度</param>
        /// <returns></returns>
        public static double[] rectanglarTubePropertyCalculate(double B, double H, double b, double h)
        {
            double[] res = new double[5];
            // The inner void is subtracted as a rectangle sharing the outer centroid, so y stays
            // half the outer height H.
            res[0] = B * H - b * h;
            res[1] = 0.5 * H;
            res[2] = (B * H * H * H - b * h * h * h) / 12;//mm^4
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 菱形管截面展开矩
        /// <summary>
        /// 菱形管展开矩
        /// </summary>
        /// <param name="a">边长</param>
        /// <param name="a1">内边</param>
        /// <returns></returns>
        public static double[] diamondTubePropertyCalculate(double a, double a1)
        {
            double[] res = new double[5];
            res[0] = a * a - a1 * a1;
            // y is a fixed multiple of a, and area and inertia subtract the inner a1 square from
            // the outer a square.
            res[1] = 0.707107 * a;
            res[2] = (a * a * a * a - a1 * a1 * a1 * a1) / 12;//mm^4
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region T型钢截面展开矩
        public static double[] tSizePropertyCalculate(double B, double H, double b, double t)
        {
            // y1 is the web length beyond the B-wide flange of thickness t; b is the web
            // thickness.
            double y1 = H - t;
            double[] res = new double[5];
            res[0] = B * t + b * y1;
            // Centroid distance from the flange's outer face, from first moments of the flange B·t
            // and the web b·(H − t); res[1] is therefore the flange-side distance, and W is the
            // modulus for that face.
            res[1] = (b * H * H + (B - b) * t * t) / (2 * (B * t + b * y1));
            double y2 = res[1];
            double h = H - y2;
            // Inertia about the centroid from rectangles measured out from the axis: web width b
            // to depth h on one side, full width B to the flange face on the other, minus the
            // empty B − b strip from the axis to y2 − t.
            res[2] = (b * h * h * h + B * y2 * y2 * y2 - (B - b) * Math.Pow(y2 - t, 3)) / 3;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 工字钢截面展开矩
        public static double[] iSizePropertyCalculate(double B, double H, double b, double t)
        {
            double h = H - 2 * t;
            double[] res = new double[5];
            res[0] = B * H - (B - b) * h;
            res[1] = H / 2;
            res[2] = (B * H * H * H - (B - b) * h * h * h) / 12;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        /// <summary>
        /// 上下翼缘不同的工字钢
        /// </summary>
        /// <param name="B1"></param>
        /// <param name="B2"></param>
        /// <param name="H"></param>
        /// <param name="b"></param>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <returns></returns>
        public static double[] iSpecialSizePropertyCalculate(double B1, double B2, double H, double b, double t1, double t2)
        {
            double h = H - t1 - t2;
            double[] res = new double[5];
            res[0] = B1 * t1 + B2 * t2 + b * h;
            // y2 is the centroid's distance from the outer face of the B2 flange, from first
            // moments of the web over the full height H plus the extra flange widths beyond b.
            double y2 = 0.5 * (b * H * H + (B2 - b) * t2 * t2 + (B1 - b) * (2 * H - t1) * t1) / (B1 * t1 + b * h + B2 * t2);
            // res[1] stores the distance to the B1 face, so W is the modulus for that flange.
            double y1 = res[1] = H - y2;
            res[2] = (B2 * y2 * y2 * y2 + B1 * y1 * y1 * y1 - (B2 - b) * Math.Pow(y2 - t2, 3) - (B1 - b) * Math.Pow(y1 - t1, 3)) / 3;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 十字型截面展开矩
        public static double[] tenSizePropertyCalculate(double B, double h, double b, double t)
        {
            double[] res = new double[5];
            // A b × h plate plus arms of total width B − b and thickness t centred on the same
            // axis, so y is h/2.
            res[0] = b * h + (B - b) * t;
            res[1] = h / 2;
            res[2] = (b * h * h * h + (B - b) * t * t * t) / 12;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region S型钢截面展开矩
        public static double[] snakeSizePropertyCalculate(double B, double H, double b, double t)
        {
            // Same arithmetic as iSizePropertyCalculate: about an axis parallel to the flanges
            // only the flange and web dimensions matter, not where the web sits.
            double h = H - 2 * t;
            double[] res = new double[5];
            res[0] = B * H - (B - b) * h;
            res[1] = H / 2;
            res[2] = (B * H * H * H - (B - b) * h * h * h) / 12;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region C型钢截面展开矩
        public static double[] cSizePropertyCalculate(double B, double H, double b, double t)
        {
            double h = H - 2 * t;
            double[] res = new double[5];
            res[0] = B * H - (B - b) * h;
            res[1] = H / 2;
            res[2] = (B * H * H * H - (B - b) * h * h * h) / 12;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #region 角钢截面展开矩
        public static double[] angleSteelSizePropertyCalculate(double B, double H, double b, double t)
        {
            double[] res = new double[5];
            res[0] = b * H + (B - b) * t;
            // y is the centroid's distance from the outer face of the t-thick leg, from first
            // moments of the b × H leg and the (B − b) × t remainder; res[1] then holds H − y, the
            // distance to the tip of the other leg.
            double y = 0.5 * ((b * H * H + (B - b) * t * t) / (b * H + (B - b) * t));
            double y1 = res[1] = H - y;
            res[2] = (B * y * y * y - (B - b) * Math.Pow(y - t, 3) + b * y1 * y1 * y1) / 3;
            res[3] = res[2] / res[1];
            res[4] = Math.Sqrt(res[2] / res[0]);
            return res;
        }
        #endregion

        #endregion

        #region 惯性矩、惯性半径 横截面面积 计算

        #region 惯性矩、惯性半径

        /// <summary>
        /// 实心圆惯性做公式
        /// </summary>
        /// <param name="d">直径</param>
        /// <returns></returns>
        public static double roundSteelICalculate(double d)
        {
            // Same value as res[2] of circlePropertyCalculate.
            return Math.PI * d * d * d * d / 64;
        }

        /// <summary>
        /// 实心正方形惯性矩公式
        /// </summary>
        /// <param name="a">边长</param>
        /// <returns></returns>
        public static double squareSteelICalculate(double a)
        {
            return a * a * a * a / 12;
        }

        /// <summary>
        /// 正六边形截面惯性矩Ix公式
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double hexagonSteelIxCalculate(double s)
        {
            // Fixed multiple of s to the fourth power; no unit conversion is applied.
            return s * s * s * s * 0.06014065304;
        }

        /// <summary>
        /// 正六边形截面惯性矩Iy的计算
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double hexagonSteelIyCalculate(double s)
        {
            // Builds the hexagon from two trapezoids of height h with parallel sides b1 and b2,
            // shifting each by its centroid distance y with the parallel-axis term and doubling
            // the sum.
            double b1 = 0.57735 * s;
            double b2 = 1.1547 * s;
            double h = 0.5 * s;
            double y = (b2 + 2 * b1) * h / (3 * (b1 + b2));
            double Ip = (b1 * b1 + 4 * b1 * b2 + b2 * b2) * h * h * h / (36 * (b1 + b2));
            double S = 0.5 * (b1 + b2) * h;
            return (Ip + S * y * y) * 2;
        }


        /// <summary>
        /// 正八边形惯性矩公式（Iu=Iv）
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static double octagonSteelICalculate(double s)
        {
            // Splits the octagon into a middle s × b1 rectangle (s·b1³/12) and two trapezoids with
            // sides b1 and s, each shifted by y + b1/2 from the axis.
            double b1 = 0.41421356 * s;
            double b2 = b1;
            double b3 = s;
            double h = 0.7071 * b1;//高度
            double S = 0.5 * (b2 + b3) * h;
            double I = (b2 * b2 + 4 * b2 * b3 + b3 * b3) * h * h * h / (36 * (b2 + b3));
            double y = (b3 + 2 * b2) * h / (3 * (b2 + b3));
            double Ix = s * b1 * b1 * b1 / 12;
            return Ix + (I + S * (y + 0.5 * b1) * (y + 0.5 * b1)) * 2;
        }

        /// <summary>
        /// 钢管惯性矩计算公式
        /// </summary>
        /// <param name="d">直径</param>
        /// <param name="t">壁厚</param>
        /// <returns>返回cm^4</returns>
        public static double steelPipeICalculate(double d,double t)
        {
            // Millimetre inputs are scaled to centimetres first, so the result is cm^4 whatever
            // UnitTools holds. Example d 100, t 5: d1 9 cm, I = π/64 · (10⁴ − 9⁴) ≈ 168.8.
            d /= 10;
            t /= 10;
            double d1 = d - 2 * t;
            return Math.PI / 64 * (d * d * d * d- d1 * d1 * d1 * d1);
        }

        #endregion

        #region 横截面面积

        /// <summary>
        /// 圆管的横截面面积计算公式
        /// </summary>
        /// <param name="d">外轴径</param>
        /// <param name="t">壁厚</param>
        /// <returns>返回cm^2 面积</returns>
        public static double steelPipeACalculate(double d, double t)
        {
            // Same mm to cm scaling; d 100, t 5 give π/4 · (100 − 81) ≈ 14.92 cm².
            d /= 10;
            t /= 10;
            double d1 = d - 2 * t;
            return Math.PI / 4 * (d * d - d1 * d1);
        }
        #endregion

        #region 抗弯截面模量
        /// <summary>
        /// 圆管抗弯截面模量计算公式
        /// </summary>
        /// <param name="d"></param>
        /// <param name="t"></param>
        /// <returns>返回cm³</returns>
        public static double steelPipeWCalculate(double d, double t)
        {
            // Passes the raw millimetre values because steelPipeICalculate scales them itself;
            // scaling d before this call would scale it twice. d 100, t 5 give 168.8 / 5 ≈ 33.8
            // cm³.
            double I = steelPipeICalculate(d, t);
            d /= 10;
            return I / (0.5 * d);
        }
        #endregion

        #endregion

        #region 解释性文本
        /// <summary>
        /// 输出
        /// </summary>
        /// <param name="results"></param>
        /// <param name="isShowUnit"></param>
        /// <returns></returns>
        public static string outputPropertyResults(double[] results,bool isShowUnit)
        {
            // The builder starts with the area label, so the first Append adds only its number;
            // 100 is just the initial capacity.
            StringBuilder sb = new StringBuilder("截面面积A=", 100);
            if(isShowUnit)
            {
                // Units come from SectionSizeUnit, with powers 2, 4 and 3 appended for area,
                // inertia and modulus; every value is rounded to MathTools.Decimal places without
                // trailing zeros.
                string unit = UnitTools.SectionSizeUnit.ToString();
                sb.Append(MathTools.RoundStr(results[0], true) + unit + "²\n");
                sb.Append("截面边缘至主轴的距离y=" + MathTools.RoundStr(results[1], true) + unit + "\n");
                sb.Append("对主轴的惯性矩I=" + MathTools.RoundStr(results[2], true) + unit + "^4\n");
                sb.Append("截面抵抗矩W=I/y=" + MathTools.RoundStr(results[3], true) + unit + "³\n");
                sb.Append("回转半径i=" + MathTools.RoundStr(results[4], true) + unit);
            }
            else
            {
                sb.Append(MathTools.RoundStr(results[0], true) + "\n");
                sb.Append("截面边缘至主轴的距离y=" + MathTools.RoundStr(results[1], true) + "\n");
                sb.Append("对主轴的惯性矩I=" + MathTools.RoundStr(results[2], true) + "\n");
                sb.Append("截面抵抗矩W=I/y=" + MathTools.RoundStr(results[3], true) + "\n");
                sb.Append("回转半径i=" + MathTools.RoundStr(results[4], true));
            }
            return sb.ToString();
        }
        #endregion
    }
}
