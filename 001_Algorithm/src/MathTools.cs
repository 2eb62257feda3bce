/*
 * Static helpers for rounding and formatting numbers, converting between degrees, radians and
 * degree-minute-second triples, and a few sums and square roots. Most rounding and formatting
 * methods read the shared mutable field Decimal, so changing it alters every later call, including
 * the angle converters' string results built on RoundStr and SimplifyRoundStr. Angle conversion
 * runs through decimal degrees: degree-minute-second input becomes decimal degrees first, and
 * radians reach degree-minute-second through Rad2Deg. Every Math.Round call here uses
 * MidpointRounding.AwayFromZero.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// 一些数学常用公式
    /// </summary>
    public static class MathTools
    {
        #region 四舍五入

        /// <summary>
        /// 保留小数位数
        /// </summary>
        public static int Decimal = 2;
        /// <summary>
        ///四舍五入，返回一个double类型数字
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static double Round(double num)
        {
            // Rounds to the shared Decimal places; with Decimal 2, 0.125 gives 0.13 because
            // midpoints go away from zero, and -0.125 gives -0.13.
            return Math.Round(num, Decimal, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 四舍五入，保留指定位数
        /// </summary>
        /// <param name="num"></param>
        /// <param name="Decimal"></param>
        /// <returns></returns>
        public static double Round(double num, int Decimal)
        {
            // The parameter Decimal shadows the static field, so this overload ignores the shared
            // setting.
            return Math.Round(num, Decimal, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 四舍五入，默认保留两位，但可以选择去除末尾的0得到一个 string 类型
        /// </summary>
        /// <param name="num"></param>
        /// <param name="isSimplify"></param>
        /// <returns></returns>
        public static string RoundStr(this double num, bool isSimplify = false)
        {
            // Fixed-point formatting keeps trailing zeros while the simplified path drops them:
            // with Decimal 2, 2.5 becomes "2.50" here but "2.5" from SimplifyRoundStr. Declared as
            // an extension, so it can be called as value.RoundStr().
            if(isSimplify)
                return SimplifyRoundStr(num);
            else
                return num.ToString("f" + Decimal);
        }
        /// <summary>
        /// 四舍五入，保留指定位数
        /// </summary>
        /// <param name="num"></param>
        /// <param name="Decimal"></param>
        /// <param name="isSimplify"></param>
        /// <returns></returns>
        public static string RoundStr(double num, int Decimal, bool isSimplify = false)
        {
            // Same choice as the extension overload, but with the caller's place count instead of
            // the shared field.
            if (isSimplify)
                return SimplifyRoundStr(num, Decimal);
            else
                return num.ToString("f" + Decimal);
        }
        /// <summary>
        /// 带正负号的四舍五入
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string RoundStrWithSymbol(double num)
        {
            // Only values above zero get an explicit plus sign; negatives carry their minus from
            // formatting and zero is printed bare. A tiny positive such as 0.001 still gets the
            // sign, giving "+0.00" with Decimal 2.
            if(num>0)
                return "+" + num.ToString("f" + Decimal);
            else
                return num.ToString("f" + Decimal);
        }
        /// <summary>
        /// 精简，默认保留两位，去除末尾的0
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string SimplifyRoundStr(double num)
        {
            // Rounds first, then uses the default ToString, which adds no padding zeros, so 3.0
            // yields "3" and 1.204 with Decimal 2 yields "1.2".
            return Math.Round(num, Decimal, MidpointRounding.AwayFromZero).ToString();
        }
        /// <summary>
        /// 精简，保留指定位数，去除末尾的0
        /// </summary>
        /// <param name="num"></param>
        /// <param name="Decimal"></param>
        /// <returns></returns>
        public static string SimplifyRoundStr(double num, int Decimal)
        {
            return Math.Round(num, Decimal, MidpointRounding.AwayFromZero).ToString();
        }
        public static string FractionStr(double num)
        {
            // The cast truncates toward zero, so 4.9 yields "1/4" and -3.7 yields "1/-3".
            int n = (int)num;
            return "1/" + n;
        }
        #endregion

        #region 角度、弧度转换
        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="deg">角度</param>
        /// <returns></returns>
        public static double Deg2Rad(double deg)
        {
            // Example: 180 gives Math.PI and 90 gives about 1.5708.
            return deg * Math.PI / 180;
        }
        public static string Deg2RadStr(double deg, bool isSimplify = false)
        {
            // Rounding happens after conversion, so the text shows the radian value at Decimal
            // places, trimmed of trailing zeros when isSimplify is set.
            if (isSimplify)
                return SimplifyRoundStr(Deg2Rad(deg));
            else
                return RoundStr(Deg2Rad(deg));
        }
        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="a">度</param>
        /// <param name="b">分</param>
        /// <param name="c">秒</param>
        /// <returns></returns>
        public static double Deg2Rad(double a, double b, double c)
        {
            double deg = Sexagesimal2Decimal(a, b, c);//先转换成角度
            return Deg2Rad(deg);
        }
        /// <summary>
        /// 直接从角度转弧度并以字符串返回
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="isSimplify"></param>
        /// <returns></returns>
        public static string Deg2RadStr(double a, double b, double c, bool isSimplify = false)
        {
            double deg = Sexagesimal2Decimal(a, b, c);//先转换成角度
            return Deg2RadStr(deg, isSimplify);
        }

        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="rad">弧度</param>
        /// <returns></returns>
        public static double Rad2Deg(double rad)
        {
            // Inverse of Deg2Rad: Math.PI gives 180.
            return rad * 180 / Math.PI;
        }

        public static string Rad2DegStr(double rad, bool isSimplify = false)
        {
            if (isSimplify)
                return SimplifyRoundStr(Rad2Deg(rad));
            else
                return RoundStr(Rad2Deg(rad));
        }
        /// <summary>
        /// 从弧度转换到度分秒
        /// </summary>
        /// <param name="rad"></param>
        /// <returns></returns>
        public static int[] Rad2SexagesimalDeg(double rad)
        {
            // Returns the [degrees, minutes, seconds] triple of Decimal2Sexagesimal, with the sign
            // on the first nonzero part.
            return Decimal2Sexagesimal(Rad2Deg(rad));
        }
        /// <summary>
        /// 从弧度制换度分秒 带°′″字符
        /// </summary>
        /// <param name="rad"></param>
        /// <returns></returns>
        public static string Rad2SexagesimalDegStr(double rad)
        {
            return Decimal2SexagesimalStr(Rad2Deg(rad));
        }
        #endregion

        #region 各角度制的转换（度分秒、弧度、小数）
        /// <summary>
        /// 将度分秒转换成十进制小数（多数情况是度）
        /// </summary>
        /// <param name="a">度</param>
        /// <param name="b">分</param>
        /// <param name="c">秒</param>
        /// <returns></returns>
        public static double Sexagesimal2Decimal(double a, double b, double c)
        {
            // The sign comes from the first nonzero of a, b, c; when a is positive, or a is zero
            // and b is nonzero, the later parts count by magnitude only. Example: (0, -30, 36)
            // makes b 30 and c 36 and returns -(0.5 + 0.01) = -0.51, while (10, -30, 0) returns
            // 10.5.
            bool isNega = false;//判断正负
            if (a < 0)//前面是负数
            {
                a = -a;
                isNega = true;
            }
            else if (a == 0)
            {
                if (b < 0)
                {
                    isNega = true;
                    b = -b;
                    c = Math.Abs(c);
                }
                else if (b == 0)
                {
                    if (c < 0)
                    {
                        isNega = true;
                        c = -c;
                    }
                }
                else
                {
                    c = Math.Abs(c);
                }
            }
            else
            {
                b = Math.Abs(b);
                c = Math.Abs(c);
            }

            // Summing magnitudes and negating once keeps -10° 30′ as -10.5 rather than -9.5.
            if (isNega)
                return -(a + b / 60 + c / 3600);
            else
                return a + b / 60 + c / 3600;
        }

        public static string Sexagesimal2DecimalStr(double a, double b, double c, bool isSimplify = false)
        {
            if (isSimplify)
                return SimplifyRoundStr(Sexagesimal2Decimal(a, b, c));
            else
                return RoundStr(Sexagesimal2Decimal(a, b, c));
        }
        /// <summary>
        /// 度分秒转换为弧度
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static double Sexagesimal2Rad(double a, double b, double c)
        {
            return Deg2Rad(Sexagesimal2Decimal(a, b, c));
        }

        /// <summary>
        /// 将小数转换到度分秒
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int[] Decimal2Sexagesimal(double value)
        {
            // Works on the magnitude and restores the sign at the end, so flooring does not push
            // negative angles down a whole unit.
            bool isNega = false;
            if (value < 0)
            {
                isNega = true;
                value = -value;
            }
            int[] xs = new int[3];
            xs[0] = (int)Math.Floor(value);
            xs[1] = (int)Math.Floor((value - xs[0]) * 60);
            // Minutes are floored but seconds rounded, so seconds can reach 60; the carries below
            // fold that into minutes and then degrees. Example: 1.9999 gives 1, 59 and
            // round(59.64) = 60, which carries to 2° 0′ 0″.
            xs[2] = (int)Math.Round(((value - xs[0]) * 60 - xs[1]) * 60, MidpointRounding.AwayFromZero);
            if (xs[2] == 60)
            {
                xs[1] += 1;
                xs[2] = 0;
            }
            // Must follow the seconds carry, because that carry can itself make minutes 60;
            // swapping the two checks would leave 60 minutes.
            if (xs[1] == 60)
            {
                xs[0] += 1;
                xs[1] = 0;
            }

            // The sign goes on the first nonzero part only, matching the input rule of
            // Sexagesimal2Decimal: -0.5 gives [0, -30, 0], and zero stays [0, 0, 0].
            if (isNega)
            {
                if (xs[0] != 0) xs[0] *= -1;
                else if (xs[1] != 0) xs[1] *= -1;
                else xs[2] *= -1;
            }
            return xs;
        }
        /// <summary>
        /// 获取度分秒字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Decimal2SexagesimalStr(double value)
        {
            int[] xs = Decimal2Sexagesimal(value);
            // Example: -10.5 prints as -10°30′0″; parts are not zero-padded.
            return xs[0] + "°" + xs[1] + "′" + xs[2] + "″";
        }
        
        #endregion

        /// <summary>
        /// 求数组内所有数字之和
        /// </summary>
        /// <param name="nums"></param>
        /// <returns></returns>
        public static double Sum(double[] nums)
        {
            // An empty array sums to 0.
            double result = 0;
            foreach(double num in nums)
            {
                result += num;
            }
            return result;
        }

        /// <summary>
        /// 求x^2+y^2的平方根
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static double SqrtSumOfSquares(double x,double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// 求x^2-y^2的平方根
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static double SqrtDifferenceOfSquares(double x, double y)
        {
            // When |y| exceeds |x| the radicand is negative and Math.Sqrt returns NaN rather than
            // throwing.
            return Math.Sqrt(x * x - y * y);
        }
        
    }
}
