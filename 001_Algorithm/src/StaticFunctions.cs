/*
 * Wraps text in rich-text markup: alertStr in a fixed color tag, smallTextSize in a size tag (30
 * by default) with a space padding each side.
 */
namespace Algorithm
{
    public static class StaticFunctions
    {
        public static string alertStr(string value)
        {
            return "<color=#ff0000ff>" + value + "</color>";
        }
        /// <summary>
        /// 获得小字体String
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string smallTextSize(string str,float size=30)
        {
            return "<size=" + size + "> " + str + " </size>";
        }
    }
}
