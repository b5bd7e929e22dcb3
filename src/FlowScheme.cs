/*
 * Holds a workflow design as dictionaries of lines and nodes keyed by id, and checks its shape.
 * Check first collects, from the lines, which node ids have an incoming line and which have an
 * outgoing one. It then applies rules in a fixed order: exactly one start node, at least one end
 * node, equal fork and join counts, a start with no incoming line and at least one outgoing line,
 * an end the other way round, every other node with both, and staff named for appointed nodes. It
 * stops at the first rule that fails and leaves that rule's message; success is set only when all
 * rules pass. Nodedesignatedata separately holds users, roles and orgs arrays.
 */
using System.Linq;
using Welnonex.Text;
using System.Collections.Generic;
using System;

namespace Welnonex.Flow
{
    /// <summary>
    /// FlowScheme表示工作流方案实体
    /// </summary>
    public class FlowScheme
    {
        public string id { set; get; }
        public string code { set; get; }
        public string title { set; get; }
        public int initNum { set; get; }//起始条号次数
        /// <summary>
        /// Keyed by line id; Check reads only each value's from and to.
        /// </summary>
        public Dictionary<string, FlowLine> lines { set; get; }//线节点
        /// <summary>
        /// Keyed by node id. Check matches these keys against line endpoints, so each key must
        /// equal the id that the lines use in from and to.
        /// </summary>
        public Dictionary<string, FlowNode> nodes { set; get; }//流程节点节点
        /// <summary>
        /// 工作流校验
        /// </summary>
        /// <returns></returns>
        public ApiResult<string> Check()
        {
            ApiResult<string> result = new ApiResult<string>();
            // Filled with each line's to id, so a node found here has an incoming line. nextId
            // gets each from id, so a node found there has an outgoing line.
            List<string> prevId = new List<string>(); //所有线的前一个节点
            List<string> nextId = new List<string>(); //所有线的后一个节点
            // Each line adds one entry to both lists, so duplicates can occur; only membership is
            // tested afterwards.
            foreach (FlowLine line in this.lines.Values)
            {
                prevId.Add(line.to);
                nextId.Add(line.from);
            }
            // Node kinds are found with Contains on type, so any type containing "start" counts as
            // a start node. A type containing both "start" and "end" takes the start branch in the
            // loop below.
            if(nodes.Count(a => a.Value.type.Contains("start")) == 0)
            {//无开始节点
                result.message = "流程必须有开始节点";
            }
            else if(nodes.Count(a => a.Value.type.Contains("start")) > 1)
            {//开始节点大于1个
                result.message = "流程只能有一个开始节点";
            }
            else if (nodes.Count(a => a.Value.type.Contains("end")) == 0)
            {//无结束节点
                result.message = "流程必须有结束节点";
            }
            else if(nodes.Count(a => a.Value.type.Contains("fork")) != nodes.Count(a => a.Value.type.Contains("join")))
            {//分支/合并节点校验
                result.message = "分支/合并节点数量必须一致";
            }
            else
            {
                // The connection rules run per node in dictionary order, and the first failure
                // returns at once with that node's message.
                foreach (KeyValuePair<string, FlowNode> node in this.nodes)
                {
                    if (node.Value.type.Contains("start"))
                    {//开始节点
                        if (prevId.Contains(node.Key))
                        {
                            result.message = "禁止从其它节点流转到开始节点";
                            return result;
                        }
                        else if (nextId.Contains(node.Key) == false)
                        {
                            result.message = "开始节点无法流转到下一个节点";
                            return result;
                        }
                    }
                    else if (node.Value.type.Contains("end"))
                    {//结束节点
                        if (nextId.Contains(node.Key))
                        {
                            result.message = "禁止从结束节点流转到其它节点";
                            return result;
                        }
                        if (prevId.Contains(node.Key) == false)
                        {
                            result.message = "无法流转到结束节点";
                            return result;
                        }
                    }
                    else
                    {//非特殊节点
                        if (prevId.Contains(node.Key) == false)
                        {
                            result.message = "节点 " + node.Value.name + " 未指定上一步流程";
                            return result;
                        }
                        if (nextId.Contains(node.Key) == false)
                        {
                            result.message = "节点 " + node.Value.name + " 未指定下一步流程";
                            return result;
                        }
                    }
                }
                foreach (KeyValuePair<string, FlowNode> node in this.nodes)
                {
                    // Reached only after every node passed the connection rules. A type containing
                    // "node" with mode "appoint" must name staff.
                    if (node.Value.type.Contains("node") && node.Value.mode == "appoint" && string.IsNullOrEmpty(node.Value.staff))
                    {
                        result.message = "节点 " + node.Value.name + " 未指定处理人员，请指定";
                        return result;
                    }
                }
                // success stays false on every earlier exit, so callers can rely on it alone.
                result.success = true;
                result.message = "流程检验通过";
            }
            return result;
        }

    }
    /// <summary>
    /// 节点方向选择参与人数要求
    /// </summary>
    public class Nodedesignatedata
    {
        //直接指定人员user1,user2
        public string[] users { get; set; }
        //直接指定角色role1,role2
        public string[] roles { get; set; }
        public string[] orgs { get; set; }
    }
}
