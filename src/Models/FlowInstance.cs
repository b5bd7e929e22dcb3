/*
 * Stores one running workflow instance as a mapped record, and moves it through its scheme.
 * CreateInstance builds an instance from a scheme and a FlowRuntime built from it. NodeCheck
 * confirms who acts at the first step. NodeVerify and NodeReject rebuild the runtime from the
 * stored instance, check that the caller is first in activity_uidlist, then shift activity_id,
 * previous_id, the performer lists and finish. Each step queues FlowTransition rows in the
 * unmapped AddTransitionRows list instead of saving them, and the approve and reject paths write
 * the runtime's JSON back into scheme_content. NodeCancel only marks state, which GetStatus
 * reports before finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Welnonex.Text;

namespace Welnonex.Flow.Models
{
    /// <summary>
    /// FlowInstance表示工作流实例类
    /// </summary>
    [Table("flow_instance")]
    public class FlowInstance
    {
        /// <summary>
        /// id标识
        /// </summary> 
        [Key, Required, StringLength(50)]
        public string id { get; set; }

        /// <summary>
        /// 数据标识
        /// </summary> 
        [StringLength(10)]
        public string wkey { get; set; }

        /// <summary>
        /// 流程实例id标识
        /// </summary>     
        [StringLength(50)]
        public string scheme_id { get; set; }

        /// <summary>
        /// 流程实例编号
        /// </summary> 
        [StringLength(30)]
        public string scheme_code { get; set; }

        /// <summary>
        /// 流程实例名称
        /// </summary> 
        [StringLength(50)]
        public string scheme_title { get; set; }

        /// <summary>
        /// 流程实例的解析后流程图json
        /// </summary>     
        public string scheme_content { get; set; }
        /// <summary>
        /// 标题
        /// </summary> 
        [StringLength(50)]
        public string title { get; set; }

        /// <summary>
        /// 描述
        /// </summary> 
        [StringLength(500)]
        public string description { get; set; }

        /// <summary>
        /// 详情页url地址
        /// </summary> 
        [StringLength(250)]
        public string view_url { get; set; }

        /// <summary>
        /// 活动节点
        /// </summary> 
        [StringLength(50)]
        public string activity_id { get; set; }

        /// <summary>
        /// 上一个活动节点
        /// </summary> 
        [StringLength(50)]
        public string previous_id { get; set; }

        /// <summary>
        /// 流程紧急程度
        /// </summary> 
        public int level { get; set; }

        /// <summary>
        /// 流程是否删除
        /// </summary> 
        public int state { get; set; }
                
        /// <summary>
        /// 流程结束标记，分别为1驳回复审 2审批通过 3审批被拒 4驳回终止，其它为等待处理
        /// </summary> 
        public int finish { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary> 
        public long create { get; set; }

        /// <summary>
        /// 最后触发时间
        /// </summary> 
        public long trigger { get; set; }

        /// <summary>
        /// 发起人用户id
        /// </summary>     
        [StringLength(50)]
        public string create_uid { get; set; }
        /// <summary>
        /// 上一个节点过的人员(有序列)
        /// </summary>     
        [StringLength(1500)]
        public string previous_uidlist { get; set; }

        /// <summary>
        /// 活动节点的执行人员string数组
        /// </summary>     
        [StringLength(1500)]
        public string activity_uidlist { get; set; }

        /// <summary>
        /// 上一条工作报表id
        /// </summary> 
        [StringLength(50)]
        public string workrecord_id { get; set; }

        /// <summary>
        /// 工作报表id列表
        /// </summary>     
        [StringLength(2000)]
        public string workrecord_list { get; set; }
        
        /// <summary>
        /// 运行时流程方案
        /// </summary>
        [NotMapped]
        public FlowRuntime wfruntime { set; get; }
        /// <summary>
        /// 转换处理流程
        /// </summary>     
        [NotMapped]
        public List<FlowTransition> AddTransitionRows = new List<FlowTransition>();

        /// <summary>
        /// Maps finish to a color string. 1 and 4 share one value, 2 and 3 each have their own, and
        /// every other value, including 0, falls to the last. Unlike GetStatus it ignores state, so
        /// a cancelled instance keeps the color of its finish value.
        /// </summary>
        public string GetColor()
        {
            if (finish == 1)
            {
                return "#f44336";
            }
            else if (finish == 2)
            {
                return "#4caf50";
            }
            else if (finish == 3)
            {
                return "#ff9800";
            }
            else if (finish == 4)
            {
                return "#f44336";
            }
            else
            {
                return "#409EFF";
            }
        }
        public string GetStatus()
        {
            // state is tested first, so after NodeCancel sets it to 2 the instance reads as
            // cancelled whatever its finish value.
            if (state > 0)
            {
                return "已撤销";
            }
            else if (finish == 1)
            {
                return "驳回复审";
            }
            else if (finish == 2)
            {
                return "审批通过";
            }
            else if (finish == 3)
            {
                return "审批被拒";
            }
            else if (finish == 4)
            {
                return "驳回终止";
            }
            else
            {
                return "等待处理";
            }
        }
        /// <summary>
        /// Builds an unsaved instance for scheme, stamped with one Unix time for both create and
        /// trigger. The runtime is constructed from fi only after the initializer has set
        /// scheme_content. The runtime's current node becomes previous_id, its next node becomes
        /// activity_id, and finish starts as the runtime's instanceState. The runtime is kept in
        /// wfruntime, which NodeCheck then reads.
        /// </summary>
        public static FlowInstance CreateInstance(FlowScheme scheme, string userid)
        {
            long now = DateTools.GetUnix();
            FlowInstance fi = new FlowInstance
            {
                id = System.Guid.NewGuid().ToString(),
                scheme_id = scheme.id,
                scheme_title = scheme.title,
                scheme_content = scheme.content
            };
            FlowRuntime wfruntime = new FlowRuntime(fi);
            fi.create = now;
            fi.create_uid = userid;
            fi.previous_id = wfruntime.currentNodeId;
            fi.previous_uidlist = "";
            fi.activity_id = wfruntime.nextNodeId;
            // An end node gets no performers. For other nodes GetNextMakers supplies them, and it
            // throws when the runtime reports "-1" as the next node id.
            fi.activity_uidlist = wfruntime.GetNextNodeType() == FlowNodeType.end ? "" : GetNextMakers(wfruntime);
            fi.finish = wfruntime.instanceState;
            fi.trigger = now;
            fi.wfruntime = wfruntime;
            return fi;
        }

        /// <summary>
        /// Confirms the launch step and needs wfruntime already set, as CreateInstance does. An
        /// empty return means success, and exactly one start transition is then queued; any other
        /// return is a message and queues nothing.
        /// </summary>
        public string NodeCheck(string activityUsers)
        {
            long now = DateTools.GetUnix();
            string[] users = activityUsers.SplitBy();
            // In select mode activityUsers is the caller's chosen list. An empty list returns
            // "select" so the caller can ask for a choice; an accepted list replaces
            // activity_uidlist.
            if (wfruntime.nextNode.mode == "select")
            {
                if (users.Length == 0)
                {
                    return "select";
                }
                // staff starting with "one" rejects ["a","b"], and staff starting with "more"
                // rejects ["a"]. Staff with neither prefix accepts any non-empty list.
                if (wfruntime.nextNode.staff.StartsWith("one") && users.Length > 1)
                {
                    return "流程校验失败，一次只能选择一个执行人";
                }
                else if (wfruntime.nextNode.staff.StartsWith("more") && users.Length < 2)
                {
                    return "流程校验失败，请至少选择两个及两个以上人员";
                }
                else
                {
                    this.activity_uidlist = Welnonex.Text.StringUtil.Join(users);
                }
            }
            else if (string.IsNullOrEmpty(this.activity_uidlist) == false)
            {
                users = this.activity_uidlist.SplitBy();
            }
            // The start row is attributed to the creator and notifies only the first performer.
            // With no performers it becomes a system notice with an empty notice_userid.
            AddTransitionRows.Add(new FlowTransition
            {
                id = System.Guid.NewGuid().ToString(),
                create = now,
                userid = this.create_uid,
                remarks = "",
                username = "",
                instance_id = this.id,
                from_id = this.activity_id,
                from_name = this.wfruntime.nextNode.name,
                to_id = "",
                to_name = "",
                notice_type = users.Length > 0 ? NoticeType.start : NoticeType.system,
                notice_userid = users.Length > 0 ? users[0] : "",
                finish = FlowTransitionFinish.unfinish,
                state = FlowTransitionType.start
            });
            return "";
        }
        /// <summary>
        /// Cancelling is blocked when finish is 2 or 3, while 1, 4 and waiting instances can be
        /// cancelled. Only the creator may cancel, compared as an exact string with activityUsers.
        /// </summary>
        public string NodeCancel(string activityUsers)
        {
            if (finish == 2)
            {
                return "操作失败，禁止撤销已处理完成的记录";
            }
            if (finish == 3)
            {
                return "操作失败，禁止撤销已处理完成的记录";
            }
            if (create_uid != activityUsers)
            {
                return "操作失败，您只能撤销自己发起的流程";
            }
            // Only state changes here: finish, the activity fields and scheme_content stay as they
            // were, and no transition row is queued.
            this.state = 2;
            return "";
        }
        /// <summary>
        /// 工作流程驳回
        /// </summary>
        /// <param name="userid">当前处理的用户</param>
        /// <param name="remarks">处理时输入的备注</param>
        /// <param name="rejectNodeId">驳回到节点Id 为null 时 驳回到上一个节点</param>
        /// <returns></returns>
        public string NodeReject(string userid, string remarks, string rejectNodeId, string username = "")
        {
            long now = DateTools.GetUnix();
            // Only the first user in activity_uidlist may act. With "u1,u2", u1 passes the prefix
            // test and u2 is refused until u1's turn has been consumed.
            if (activity_uidlist != userid && activity_uidlist.StartsWith(userid + ",") == false)
            {
                return "您并非此流程当前执行人，无权操作";
            }
            // finish 2, 3 and 4 close the instance, but 1 still accepts a reject. The message says
            // completed for 2 and terminated for 3 and 4.
            if (this.finish > 1)
            {
                return "此流程已" + (this.finish == 2 ? "完成" : "终止") + "，不可驳回";
            }

            // Rebuilt from this instance on every call, replacing any runtime left in wfruntime.
            this.wfruntime = new FlowRuntime(this);
            // With no target given, the runtime picks one. If the result is still empty, the
            // branches below conclude the flow instead of moving it.
            if (string.IsNullOrEmpty(rejectNodeId)) rejectNodeId = this.wfruntime.RejectNode(rejectNodeId);
            string[] users = this.wfruntime.currentNode.staff.SplitBy();
            // More than one user in the current node's staff means a countersign node, where the
            // listed users act one at a time.
            if (users.Length > 1)
            {
                //会签
                //激活该节点继续会签
                if (wfruntime.NodeConfluence(wfruntime.currentNodeId, FlowTransitionType.reject, users.Length) == "-1")
                {
                    // Becomes 4 when the node's reject rule is finish and 3 otherwise. The
                    // sent-back branch below then overwrites it with 1.
                    this.finish = this.wfruntime.currentNode.reject == RejectType.finish ? 4 : 3;
                    if (string.IsNullOrEmpty(rejectNodeId))
                    {
                        // previous_uidlist keeps handlers in the order they acted. It is rebuilt
                        // as a comma, the re-joined earlier list, a comma, this user and a
                        // trailing comma.
                        this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                        AddTransitionRows.Add(new FlowTransition
                        {
                            id = System.Guid.NewGuid().ToString(),
                            create = now,
                            userid = userid,
                            remarks = remarks,
                            username = username,
                            instance_id = this.id,
                            from_id = this.activity_id,
                            from_name = this.wfruntime.currentNode.name,
                            to_id = "",
                            to_name = "",
                            notice_type = NoticeType.notice,
                            notice_userid = this.create_uid,
                            finish = FlowTransitionFinish.finish,
                            state = FlowTransitionType.conclude
                        });
                    }
                    else
                    {
                        // Target performers come from GetNodeMakers, so only an appoint-mode
                        // target yields users. Otherwise the task notice falls back to the
                        // creator.
                        string next_makers = GetNodeMakers(wfruntime.Nodes[rejectNodeId]);
                        var next_users = next_makers.SplitBy();
                        AddTransitionRows.Add(new FlowTransition
                        {
                            id = System.Guid.NewGuid().ToString(),
                            create = now,
                            userid = userid,
                            remarks = remarks,
                            username = username,
                            instance_id = this.id,
                            from_id = this.activity_id,
                            from_name = this.wfruntime.currentNode.name,
                            to_id = rejectNodeId,
                            to_name = this.wfruntime.Nodes[rejectNodeId].name,
                            notice_type = NoticeType.task,
                            notice_userid = next_users.Length > 0 ? next_users[0] : this.create_uid,
                            finish = this.wfruntime.currentNode.reject == RejectType.reverify ? FlowTransitionFinish.finish : FlowTransitionFinish.unfinish,
                            state = FlowTransitionType.reject
                        });
                        // Reopens the instance at rejectNodeId with finish 1. The node just
                        // handled moves to previous_id.
                        this.finish = 1;
                        this.previous_id = this.activity_id;
                        this.activity_id = rejectNodeId;
                        this.activity_uidlist = next_makers;
                        this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                    }
                }
                else
                {
                    // Drops the user who just acted so the next countersigner reaches the front,
                    // where the permission check looks: "u1,u2,u3" becomes "u2,u3".
                    string[] next_users = this.activity_uidlist.SplitBy().Skip(1).ToArray();
                    this.activity_uidlist = Welnonex.Text.StringUtil.Join(next_users);
                    this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.wfruntime.flowInstanceId,
                        from_id = this.wfruntime.currentNodeId,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = this.wfruntime.currentNodeId,
                        to_name = this.wfruntime.currentNode.name,
                        notice_type = next_users.Length > 0 ? NoticeType.task : NoticeType.system,
                        notice_userid = next_users.Length > 0 ? next_users[0] : this.create_uid,
                        finish = FlowTransitionFinish.unfinish,
                        state = FlowTransitionType.reject
                    });
                }
            }
            else
            {
                // With a single performer the finish code comes straight from the node's reject
                // rule: reverify gives 3, finish gives 4 and anything else gives 1. That code is
                // kept even when the flow moves to rejectNodeId below.
                if (this.wfruntime.currentNode.reject == RejectType.reverify)
                {
                    this.finish = 3;
                }
                else if (this.wfruntime.currentNode.reject == RejectType.finish)
                {
                    this.finish = 4;
                }
                else
                {
                    this.finish = 1;
                }
                // An empty target concludes the instance, with a finished row that notifies the
                // creator.
                if (string.IsNullOrEmpty(rejectNodeId))
                {
                    this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.id,
                        from_id = this.activity_id,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = "",
                        to_name = "",
                        notice_type = NoticeType.notice,
                        notice_userid = this.create_uid,
                        finish = FlowTransitionFinish.finish,
                        state = FlowTransitionType.conclude
                    });
                }
                else
                {
                    // Unlike the countersign branch, this notice always goes to the creator,
                    // whatever performers the target node has.
                    string next_makers = GetNodeMakers(this.wfruntime.Nodes[rejectNodeId]);
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.id,
                        from_id = this.activity_id,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = rejectNodeId,
                        to_name = this.wfruntime.Nodes[rejectNodeId].name,
                        notice_type = NoticeType.notice,
                        notice_userid = this.create_uid,
                        finish = this.wfruntime.currentNode.reject == RejectType.reverify ? FlowTransitionFinish.finish : FlowTransitionFinish.unfinish,
                        state = FlowTransitionType.reject
                    });
                    this.previous_id = this.activity_id;
                    this.activity_id = rejectNodeId;
                    this.activity_uidlist = next_makers;
                    this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                }
            }
            // Runs after every path that passed the two entry checks, storing the runtime's JSON
            // on the instance.
            this.scheme_content = this.wfruntime.ToSchemeJson();
            return "";
        }
        /// <summary>
        /// 工作流程普通流转
        /// </summary>
        /// <param name="userid">User id.</param>
        /// <param name="remarks">Remarks.</param>
        /// <param name="username">Username.</param>
        public string NodeVerify(string userid, string remarks, string username, Notice notice = null)
        {
            long now = DateTools.GetUnix();
            // Same first-in-line rule as NodeReject, so only the front user of a countersign can
            // approve.
            if (activity_uidlist != userid && activity_uidlist.StartsWith(userid + ",") == false)
            {
                return "您并非此流程当前执行人，无权操作";
            }
            // finish 1 is accepted here, so an instance sent back for re-review can be approved
            // again.
            if (this.finish > 1)
            {
                return "此流程已" + (this.finish == 2 ? "完成" : "终止") + "，不可审核";
            }
            // Rebuilt from the stored instance, as in NodeReject, before the current node's staff
            // is read.
            this.wfruntime = new FlowRuntime(this);

            var users = this.wfruntime.currentNode.staff.SplitBy();
            // NodeConfluence with agree has three outcomes. "-1" ends the instance as refused with
            // finish 3, an empty string means countersigners remain, and any other value advances
            // to the next node.
            if (users.Length > 1)
            {
                //本节点参与者超过1人，有会签情况
                string result = this.wfruntime.NodeConfluence(this.wfruntime.currentNodeId, FlowTransitionType.agree, users.Length);
                if (result == "-1")
                {
                    //激活会签，记录反对信息
                    this.finish = 3;
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.id,
                        from_id = this.activity_id,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = "",
                        to_name = "",
                        notice_type = NoticeType.notice,
                        notice_userid = this.create_uid,
                        finish = FlowTransitionFinish.finish,
                        state = FlowTransitionType.conclude
                    });
                }
                else if (string.IsNullOrEmpty(result))
                {
                    //会签还没有全部处理完
                    string[] next_users = this.activity_uidlist.SplitBy().Skip(1).ToArray();
                    // Same rotation as in NodeReject. When nobody remains, the row becomes a
                    // system notice to the creator.
                    this.activity_uidlist = Welnonex.Text.StringUtil.Join(next_users);
                    this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.wfruntime.flowInstanceId,
                        from_id = this.wfruntime.currentNodeId,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = this.wfruntime.currentNodeId,
                        to_name = this.wfruntime.currentNode.name,
                        notice_type = next_users.Length > 0 ? NoticeType.task : NoticeType.system,
                        notice_userid = next_users.Length > 0 ? next_users[0] : this.create_uid,
                        finish = FlowTransitionFinish.unfinish,
                        state = FlowTransitionType.agree
                    });
                }
                else
                {
                    // Every countersigner is done, so the instance advances just as in the
                    // single-performer path below.
                    string next_makers = GetNextMakers(this.wfruntime);
                    var next_users = next_makers.SplitBy();
                    AddTransitionRows.Add(new FlowTransition
                    {
                        id = System.Guid.NewGuid().ToString(),
                        create = now,
                        userid = userid,
                        remarks = remarks,
                        username = username,
                        instance_id = this.wfruntime.flowInstanceId,
                        from_id = this.wfruntime.currentNodeId,
                        from_name = this.wfruntime.currentNode.name,
                        to_id = this.wfruntime.nextNodeId,
                        to_name = this.wfruntime.nextNode.name,
                        finish = this.wfruntime.nextNodeType == FlowNodeType.end ? FlowTransitionFinish.finish : FlowTransitionFinish.unfinish,
                        notice_type = next_users.Length > 0 ? NoticeType.task : NoticeType.system,
                        notice_userid = next_users.Length > 0 ? next_users[0] : this.create_uid,
                        state = FlowTransitionType.agree
                    });
                    this.previous_id = this.activity_id;
                    this.activity_id = this.wfruntime.nextNodeId;
                    this.activity_uidlist = next_makers;
                    this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                    // finish is taken from the runtime's instanceState rather than set here.
                    this.finish = this.wfruntime.instanceState;
                }
            }
            else
            {
                //本节点只有1个参与者,不存在会签
                string next_makers = GetNextMakers(this.wfruntime);
                // The first next performer gets the task notice; with none, the row is a system
                // notice to the creator.
                var next_makerArr = next_makers.SplitBy();
                AddTransitionRows.Add(new FlowTransition
                {
                    id = System.Guid.NewGuid().ToString(),
                    create = now,
                    userid = userid,
                    remarks = remarks,
                    username = username,
                    instance_id = this.wfruntime.flowInstanceId,
                    from_id = this.wfruntime.currentNodeId,
                    from_name = this.wfruntime.currentNode.name,
                    to_id = this.wfruntime.nextNodeId,
                    to_name = this.wfruntime.nextNode.name,
                    notice_type = next_makerArr.Length > 0 ? NoticeType.task : NoticeType.system,
                    notice_userid = next_makerArr.Length > 0 ? next_makerArr[0] : this.create_uid,
                    finish = this.wfruntime.nextNodeType == FlowNodeType.end ? FlowTransitionFinish.finish : FlowTransitionFinish.unfinish,
                    state = FlowTransitionType.agree
                });
                // Activity shifts one step: the node just handled becomes previous_id, and the
                // runtime's next node becomes activity_id with its performers.
                this.previous_id = this.activity_id;
                this.activity_id = this.wfruntime.nextNodeId;
                this.activity_uidlist = next_makers;
                this.previous_uidlist = "," + StringUtil.Join(this.previous_uidlist.SplitBy()) + "," + userid + ",";
                // As in the countersign path, finish comes from the runtime's instanceState after
                // the move.
                this.finish = this.wfruntime.instanceState;
            }
            // Writes the runtime's state back into scheme_content after every branch above.
            this.scheme_content = this.wfruntime.ToSchemeJson();
            // The callback runs last, after scheme_content is written, and gets only the instance
            // id. Nothing in this method saves the instance or its queued rows.
            if (notice != null)
            {
                notice(this.id);
            }
            return "";
        }
        /// <summary>
        /// Callback type for NodeVerify; it receives the instance id after a successful approval.
        /// </summary>
        public delegate void Notice(string id);
        /// <summary>
        /// Returns a comma-joined performer list for the runtime's next node. A next id of "-1"
        /// throws, and an end node gives an empty string. Any node that is neither confluence nor
        /// end uses GetNodeMakers.
        /// </summary>
        private static string GetNextMakers(FlowRuntime wfruntime)
        {
            string makers = "";
            if (wfruntime.nextNodeId == "-1")
            {
                throw new Exception("无法寻找到下一个节点");
            }
            // A confluence node joins the performers of every node its outgoing lines reach, in
            // line order: targets with staff "a" and "b,c" give "a,b,c".
            if (wfruntime.nextNodeType == FlowNodeType.confluence)
            {
                //如果下一个节点是会签节点(custom节点),那么就取它下面节点的参与人员
                List<string> nodesId = wfruntime.FromNodeLines[wfruntime.nextNodeId].Select(u => u.to).ToList();
                string nodeMakers = "";
                foreach (string node in nodesId)
                {
                    nodeMakers = GetNodeMakers(wfruntime.Nodes[node]);
                    // Every target must resolve to named users. An empty result throws, and so
                    // does a result equal to "1".
                    if (nodeMakers == "")
                    {
                        throw new Exception("无法寻找到会签节点的审核者,请查看流程设计是否有问题!");
                    }
                    if (nodeMakers == "1")
                    {
                        throw new Exception("会签节点的审核者不能为所有人,请查看流程设计是否有问题!");
                    }
                    if (makers != "")
                    {
                        makers += ",";
                    }
                    makers += nodeMakers;
                }
            }
            else if (wfruntime.nextNodeType != FlowNodeType.end)
            {
                makers = GetNodeMakers(wfruntime.nextNode);
            }
            return makers;
        }
        /// <summary>
        /// Only appoint mode returns users: the node's staff text, unchanged. Director, select,
        /// self and role each yield an empty string, as does any other mode, so callers see no
        /// performers for them.
        /// </summary>
        private static string GetNodeMakers(FlowNode node)
        {
            string makers = "";
            if (node.mode == "appoint")
            {
                makers = node.staff;
            }
            else if (node.mode == "director")
            {
                makers = "";
            }
            else if (node.mode == "select")
            {
                makers = "";
            }
            else if (node.mode == "self")
            {
                makers = "";
            }
            else if (node.mode == "role")
            {
                string[] allUsersId = new string[0];
                makers = string.Join(",", allUsersId);
            }
            return makers;
        }
    }
}
