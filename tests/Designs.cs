/*
 * Builds workflow designs as JSON text and starts instances from them, so tests begin from an
 * instance already past its node check.
 */
using Welnonex.Flow.Models;
using Xunit;

namespace Welnonex.Flow.Tests
{
    /// <summary>
    /// Designs written as JSON, and an instance started from one as a caller starts it.
    /// </summary>
    static class Designs
    {
        /// <summary>
        /// Start, n1 by u1 (reject concludes), n2 by u2, then end; single quotes and bare keys
        /// parse in Newtonsoft.Json.
        /// </summary>
        public const string Linear = "{title:'请假',nodes:{s:{name:'开始',type:'start round'},n1:{name:'组长',type:'node',mode:'appoint',staff:'u1',reject:'finish'},n2:{name:'经理',type:'node',mode:'appoint',staff:'u2'},e:{name:'结束',type:'end round'}},lines:{a:{from:'s',to:'n1'},b:{from:'n1',to:'n2'},c:{from:'n2',to:'e'}}}";

        public static string OneNode(string mode, string staff)
        {
            return "{nodes:{s:{type:'start'},n1:{name:'会签',type:'node',mode:'" + mode + "',staff:'" + staff + "',reject:'finish'},e:{type:'end'}},lines:{a:{from:'s',to:'n1'},b:{from:'n1',to:'e'}}}";
        }

        public static FlowInstance Start(string design, string users = "")
        {
            FlowInstance fi = FlowInstance.CreateInstance(new Models.FlowScheme { id = "f1", title = "请假", content = design }, "c1");
            // An empty reply means the check passed; users names handlers for select nodes.
            Assert.Equal("", fi.NodeCheck(users));
            return fi;
        }
    }
}
