/*
 * Checks FlowScheme.Check on a sound design and on faulty ones, and FlowLine.Compare against form
 * data parsed as a JObject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Welnonex.Flow.Tests
{
    public class FlowSchemeTests
    {
        [Fact]
        public void CheckPassesASoundDesign()
        {
            // A sound design returns success with the pass message.
            var result = JsonConvert.DeserializeObject<FlowScheme>(Designs.Linear).Check();
            Assert.True(result.success);
            Assert.Equal("流程检验通过", result.message);
        }

        /// <summary>
        /// Each design breaks one rule while passing the ones before it, and Check is expected to
        /// report that rule's message: start count, end node, fork/join balance, lines into start,
        /// start's outgoing line, each node's incoming line, then appointed staff.
        /// </summary>
        [Theory]
        [InlineData("{nodes:{e:{type:'end'}},lines:{}}", "流程必须有开始节点")]
        [InlineData("{nodes:{s:{type:'start'},t:{type:'start'},e:{type:'end'}},lines:{}}", "流程只能有一个开始节点")]
        [InlineData("{nodes:{s:{type:'start'}},lines:{}}", "流程必须有结束节点")]
        [InlineData("{nodes:{s:{type:'start'},f:{type:'fork'},e:{type:'end'}},lines:{a:{from:'s',to:'f'},b:{from:'f',to:'e'}}}", "分支/合并节点数量必须一致")]
        [InlineData("{nodes:{s:{type:'start'},e:{type:'end'}},lines:{a:{from:'s',to:'e'},b:{from:'e',to:'s'}}}", "禁止从其它节点流转到开始节点")]
        [InlineData("{nodes:{s:{type:'start'},e:{type:'end'}},lines:{}}", "开始节点无法流转到下一个节点")]
        [InlineData("{nodes:{s:{type:'start'},n:{name:'审核',type:'node'},e:{type:'end'}},lines:{a:{from:'s',to:'e'},b:{from:'n',to:'e'}}}", "节点 审核 未指定上一步流程")]
        [InlineData("{nodes:{s:{type:'start'},n:{name:'审核',type:'node',mode:'appoint'},e:{type:'end'}},lines:{a:{from:'s',to:'n'},b:{from:'n',to:'e'}}}", "节点 审核 未指定处理人员，请指定")]
        public void CheckReportsTheFirstFailure(string design, string message)
        {
            var result = JsonConvert.DeserializeObject<FlowScheme>(design).Check();
            Assert.False(result.success);
            Assert.Equal(message, result.message);
        }

        [Fact]
        public void CompareHoldsWhenEveryCompareHolds()
        {
            // Every compare must hold: days 5 is above 3, kind 2 is not 1 and leave matches 事假;
            // breaking any single field's compare makes the result false.
            var line = JsonConvert.DeserializeObject<FlowLine>("{Compares:[{Operation:'>',FieldName:'days',Value:'3'},{Operation:'!=',FieldName:'kind',Value:'1'},{Operation:'=',FieldName:'leave',Value:'事假'}]}");
            Assert.True(line.Compare(JObject.Parse("{days:5,kind:2,leave:'事假'}")));
            Assert.False(line.Compare(JObject.Parse("{days:2,kind:2,leave:'事假'}")));
            Assert.False(line.Compare(JObject.Parse("{days:5,kind:1,leave:'事假'}")));
            Assert.False(line.Compare(JObject.Parse("{days:5,kind:2,leave:'病假'}")));
        }
    }
}
