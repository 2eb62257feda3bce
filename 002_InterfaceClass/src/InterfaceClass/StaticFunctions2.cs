/*
 * Extension for GameItem. It reads the item's value as a number, converts it from orgSizeUnit to
 * the current length unit and writes it back rounded. Text that is not a number is left unchanged.
 */
using UnityEngine;

namespace InterfaceClass
{
    public static class StaticFunctions2
    {
        /// <summary>
        /// 从原单位模式转换为当前单位设置参数的值
        /// </summary>
        /// <param name="item"></param>
        /// <param name="orgSizeUnit"></param>
        public static void setItemsValueWithUnit(this GameItem item, Algorithm.LengthUnit orgSizeUnit)
        {
            double value = 0d;
            if (double.TryParse(item.value,out value))
            {
                //一定要先转换单位，保留到小数点后设置位数，否则会出现精度问题
                value = Algorithm.UnitTools.ConvertLength(value, orgSizeUnit);
                item.value = Algorithm.MathTools.RoundStr(value, true);
            }
        }
    }
}
