/*
 * Models one workflow line between two nodes and decides whether that line applies to submitted
 * form data. Compare runs every DataCompare on the line against a JSON object of field values and
 * returns true only when all of them hold. DataCompare carries one condition: an operator string,
 * a field name and a literal value, plus the operator constants that Compare's switch recognizes.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Welnonex.Flow
{
    /// <summary>
    /// FlowLine表示工作流线实体
    /// </summary>
    public class FlowLine
    {
        public string id { get; set; }     //连线唯一标识
        public string type { get; set; }  //连线类型
        public string from { get; set; }
        public string to { get; set; }     //连线的节点的节点标识
        public string name { get; set; }   //描述
        public bool dash { get; set; }     //是否是虚线
        /// <summary>
        /// Conditions checked by Compare; an empty list makes Compare return true without touching
        /// the form data.
        /// </summary>
        public List<DataCompare> Compares { get; set; }
        /// <summary>
        /// 判断本条工作流连线上的数据比较,如果全部满足,返回true
        /// </summary>
        /// <param name="frmDataJson"></param>
        /// <returns></returns>
        public bool Compare(JObject frmDataJson)
        {
            // Starts true and is only ever ANDed, so one failing condition makes the result false.
            // Later conditions are still parsed and evaluated after that.
            bool needThisLine = true;
            foreach (DataCompare dc in this.Compares)
            {
                // Value and the field's text are parsed as decimal before the switch, except for
                // "=" and "!=", which compare text. Compares must not be null, and each named field
                // must exist in frmDataJson.
                bool text = dc.Operation == DataCompare.Equal || dc.Operation == DataCompare.NotEqual;
                // For an ordering operator both sides become decimals: a Value of "100" and a
                // field holding 150 give v = 100 and c = 150, so ">" yields true. Text that is not
                // a number makes decimal.Parse throw.
                decimal v = text ? 0 : decimal.Parse(dc.Value);
                decimal c = text ? 0 : decimal.Parse(frmDataJson.GetValue(dc.FieldName).ToString());
                // An Operation that matches none of the constants leaves needThisLine unchanged,
                // so that condition counts as met.
                switch (dc.Operation)
                {
                    case DataCompare.Equal:
                        // Equality compares text from JToken.ToString, so a field holding the
                        // string "05" does not equal a Value of "5".
                        needThisLine = needThisLine && dc.Value == frmDataJson.GetValue(dc.FieldName).ToString();
                        break;
                    case DataCompare.NotEqual:
                        needThisLine = needThisLine && dc.Value != frmDataJson.GetValue(dc.FieldName).ToString();
                        break;
                    case DataCompare.Larger:
                        needThisLine = needThisLine && c > v;
                        break;
                    case DataCompare.Less:
                        needThisLine = needThisLine && c < v;
                        break;
                    case DataCompare.LargerEqual:
                        needThisLine = needThisLine && c >= v;
                        break;
                    case DataCompare.LessEqual:
                        needThisLine = needThisLine && c <= v;
                        break;
                }
            }
            return needThisLine;
        }
    }
    /// <summary>
    /// FlowLine数据比较类
    /// </summary>
    public class DataCompare
    {
        /// <summary>
        /// Compare matches these strings exactly: Equal and NotEqual compare text, while the other
        /// four compare parsed decimals.
        /// </summary>
        public const string Larger = ">";//大于
        public const string Less = "<";//小于
        public const string LargerEqual = ">=";//大于等于
        public const string LessEqual = "<=";//小于等于
        public const string NotEqual = "!=";//不等于
        public const string Equal = "=";//等于
        public string Operation { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// Compare never reads this; the operator alone decides between a text and a decimal
        /// comparison.
        /// </summary>
        public string FieldType { get; set; }
        public string Value { get; set; }
    }
}
