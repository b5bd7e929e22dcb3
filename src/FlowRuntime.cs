using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Welnonex.Flow
{
    /// <summary>
    /// 运行时流程: the design held in an instance's scheme_content, seen from its active node
    /// </summary>
    public class FlowRuntime
    {
        private FlowScheme scheme;
        public string flowInstanceId { get; set; }
        public Dictionary<string, FlowNode> Nodes { get; set; }
        public Dictionary<string, List<FlowLine>> FromNodeLines { get; set; } //按from分组的连线
        public string currentNodeId { get; set; }
        public FlowNode currentNode { get; set; }
        public string nextNodeId { get; set; } //无下一个节点时为"-1"
        public FlowNode nextNode { get; set; }
        public FlowNodeType nextNodeType { get; set; }
        public int instanceState { get; set; } //下一个节点为结束节点时为2,否则为0

        public FlowRuntime(Models.FlowInstance instance)
        {
            scheme = JsonConvert.DeserializeObject<FlowScheme>(instance.scheme_content);
            flowInstanceId = instance.id;
            Nodes = scheme.nodes;
            FromNodeLines = scheme.lines.Values.GroupBy(a => a.from).ToDictionary(a => a.Key, a => a.ToList());
            // A new instance has no active node yet, so it starts from the start node.
            currentNodeId = string.IsNullOrEmpty(instance.activity_id) ? Nodes.First(a => a.Value.type.Contains("start")).Key : instance.activity_id;
            currentNode = Nodes[currentNodeId];
            nextNodeId = FromNodeLines.ContainsKey(currentNodeId) ? FromNodeLines[currentNodeId][0].to : "-1";
            nextNode = nextNodeId == "-1" ? null : Nodes[nextNodeId];
            nextNodeType = GetNextNodeType();
            instanceState = nextNodeType == FlowNodeType.end ? 2 : 0;
        }
        /// <summary>
        /// 下一个节点类型, read from its type text as FlowScheme.Check reads it
        /// </summary>
        public FlowNodeType GetNextNodeType()
        {
            if (nextNodeId == "-1")
            {
                return FlowNodeType.none;
            }
            if (nextNode.type.Contains("end"))
            {
                return FlowNodeType.end;
            }
            if (nextNode.type.Contains("fork"))
            {
                return FlowNodeType.confluence;
            }
            return FlowNodeType.node;
        }
        /// <summary>
        /// 驳回节点: NodeReject asks only when it has none (rejectNodeId empty). The node whose line
        /// leads to the current node; "" when that is the start node or there is none, so the
        /// request is concluded.
        /// </summary>
        public string RejectNode(string rejectNodeId)
        {
            FlowLine line = scheme.lines.Values.FirstOrDefault(a => a.to == currentNodeId);
            if (line == null || Nodes[line.from].type.Contains("start"))
            {
                return "";
            }
            return line.from;
        }
        /// <summary>
        /// 会签: records this vote on the node. "" while fewer than count votes are in; then "-1"
        /// when any was a reject, else nodeId, and the node's votes are cleared.
        /// </summary>
        public string NodeConfluence(string nodeId, int transitionType, int count)
        {
            FlowNode node = Nodes[nodeId];
            if (node.votes == null)
            {
                node.votes = new List<int>();
            }
            node.votes.Add(transitionType);
            if (node.votes.Count < count)
            {
                return "";
            }
            string result = node.votes.Contains(FlowTransitionType.reject) ? "-1" : nodeId;
            node.votes = null;
            return result;
        }
        /// <summary>
        /// 流程图json, votes included, for the instance's scheme_content
        /// </summary>
        public string ToSchemeJson()
        {
            return JsonConvert.SerializeObject(scheme);
        }
    }
}
