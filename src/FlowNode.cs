using System.Collections.Generic;

namespace Welnonex.Flow
{
    /// <summary>
    /// FlowNode表示工作流节点实体
    /// </summary>
    public class FlowNode
    {
        public string name { get; set; }   //节点名称
        /// <summary>
        /// Matched with Contains, so "start round" counts as a start node.
        /// </summary>
        public string type { get; set; }   //节点类型,含start/end/node/fork/join
        public string mode { get; set; }   //处理人模式 appoint/select/director/self/role
        public string staff { get; set; }  //处理人员 u1,u2 或 one/more
        public string reject { get; set; } //驳回方式 RejectType
        /// <summary>
        /// Null until the first joint vote; NodeConfluence sets it back to null once enough votes
        /// are in. It is saved with the scheme JSON.
        /// </summary>
        public List<int> votes { get; set; } //会签已投的FlowTransitionType,决定后清空
    }
    /// <summary>
    /// 运行时区分的节点类型
    /// </summary>
    public enum FlowNodeType
    {
        none,       //无下一个节点
        node,       //普通节点
        confluence, //会签(分支)节点
        end         //结束节点
    }
    /// <summary>
    /// 节点驳回方式
    /// </summary>
    public static class RejectType
    {
        public const string finish = "finish";     //驳回终止
        public const string reverify = "reverify"; //驳回复审
    }
}
