using System.Text.RegularExpressions;

namespace ToolsFun
{
    public static class StrFun
    {
        /// <summary>
        /// 字串轉整數, as C's atoi: the leading whole number of the text (after blanks, with its
        /// sign), 0 when the text does not start with one.
        /// </summary>
        public static int atoi(this string pValue)
        {
            var xMatch = Regex.Match(pValue ?? "", @"^\s*[-+]?\d+");
            return xMatch.Success ? int.Parse(xMatch.Value) : 0;
        }
    }
}
