using System;

namespace Welnonex.Text
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class DateTools
    {
        /// <summary>
        /// 当前Unix时间(秒)
        /// </summary>
        public static long GetUnix()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
    /// <summary>
    /// 字符串工具, ids are kept as "u1,u2"
    /// </summary>
    public static class StringUtil
    {
        public static string Join(string[] values)
        {
            return string.Join(",", values);
        }
        /// <summary>
        /// Splits on "," and drops empty parts, so ",u1,u2," gives u1 and u2 and null gives none.
        /// </summary>
        public static string[] SplitBy(this string value)
        {
            if (value == null)
            {
                return new string[0];
            }
            return value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
