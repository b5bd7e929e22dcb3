/*
 * Drives FlowInstance through creation, node check, approval, rejection, joint votes and
 * cancellation, checking the fields it moves and the rows it queues in AddTransitionRows. The
 * finish values seen here are 0 while open, 1 after a step back, 2 when done, and 3 or 4 when a
 * reject concludes.
 */
using Welnonex.Flow.Models;
using Xunit;

namespace Welnonex.Flow.Tests
{
    public class FlowInstanceTests
    {
        [Fact]
        public void CreateInstanceStandsOnTheNodeAfterStart()
        {
            FlowInstance fi = FlowInstance.CreateInstance(new Models.FlowScheme { content = Designs.Linear }, "c1");
            // The start node is passed at once: previous_id is s, n1 is active with its appointed
            // staff, and nothing is queued before NodeCheck.
            Assert.Equal(("s", "n1", "u1", 0), (fi.previous_id, fi.activity_id, fi.activity_uidlist, fi.finish));
            Assert.Empty(fi.AddTransitionRows);

            // With start leading straight to end there is no handler, so the instance is finished
            // (2) as soon as it is created.
            fi = FlowInstance.CreateInstance(new Models.FlowScheme { content = "{nodes:{s:{type:'start'},e:{type:'end'}},lines:{a:{from:'s',to:'e'}}}" }, "c1");
            Assert.Equal(("e", "", 2), (fi.activity_id, fi.activity_uidlist, fi.finish));
        }

        [Fact]
        public void NodeCheckQueuesTheStartRow()
        {
            FlowInstance fi = Designs.Start(Designs.Linear);
            FlowTransition row = Assert.Single(fi.AddTransitionRows);
            // The start row names the first node as from_id and notifies its handler.
            Assert.Equal((FlowTransitionType.start, "n1", NoticeType.start, "u1", fi.id), (row.state, row.from_id, row.notice_type, row.notice_userid, row.instance_id));
        }

        [Fact]
        public void NodeCheckAppliesTheSelectRules()
        {
            FlowInstance one = FlowInstance.CreateInstance(new Models.FlowScheme { content = Designs.OneNode("select", "one") }, "c1");
            // With nothing picked, a select node answers with its mode instead of passing.
            Assert.Equal("select", one.NodeCheck(""));
            Assert.Equal("流程校验失败，一次只能选择一个执行人", one.NodeCheck("u1,u2"));
            FlowInstance more = FlowInstance.CreateInstance(new Models.FlowScheme { content = Designs.OneNode("select", "more") }, "c1");
            Assert.Equal("流程校验失败，请至少选择两个及两个以上人员", more.NodeCheck("u1"));
            // A failed check queues nothing; after a valid pick, the chosen ids become the handler
            // list and the first is notified.
            Assert.Empty(more.AddTransitionRows);
            Assert.Equal("", more.NodeCheck("u3,u4"));
            Assert.Equal("u3,u4", more.activity_uidlist);
            Assert.Equal("u3", Assert.Single(more.AddTransitionRows).notice_userid);
        }

        [Fact]
        public void NodeVerifyMovesOnAndFinishesAtTheEnd()
        {
            FlowInstance fi = Designs.Start(Designs.Linear);
            string noticed = null;
            // The callback receives the instance id once the step is taken.
            Assert.Equal("", fi.NodeVerify("u1", "同意", "U1", id => noticed = id));
            Assert.Equal(fi.id, noticed);
            Assert.Equal(("n1", "n2", "u2", 0), (fi.previous_id, fi.activity_id, fi.activity_uidlist, fi.finish));
            Assert.Equal("", fi.NodeVerify("u2", "同意", "U2"));
            Assert.Equal(("e", "", 2), (fi.activity_id, fi.activity_uidlist, fi.finish));
            // Rows run start, n1 agree, then this closing row, marked finished with a system
            // notice.
            FlowTransition last = fi.AddTransitionRows[2];
            Assert.Equal(("n2", "e", FlowTransitionType.agree, FlowTransitionFinish.finish, NoticeType.system), (last.from_id, last.to_id, last.state, last.finish, last.notice_type));
        }

        [Fact]
        public void OnlyTheCurrentHandlerActsOnAnOpenRequest()
        {
            FlowInstance fi = Designs.Start(Designs.OneNode("appoint", "u1,u2"));
            // u2 is refused at this point, and finish 3 then blocks u1 too; no refusal adds a row
            // beyond the start row.
            Assert.Equal("您并非此流程当前执行人，无权操作", fi.NodeVerify("u2", "", ""));
            Assert.Equal("您并非此流程当前执行人，无权操作", fi.NodeReject("u2", "", null));
            fi.finish = 3;
            Assert.Equal("此流程已终止，不可审核", fi.NodeVerify("u1", "", ""));
            Assert.Equal("此流程已终止，不可驳回", fi.NodeReject("u1", "", null));
            Assert.Single(fi.AddTransitionRows);
        }

        [Fact]
        public void JointVoteWaitsThenPasses()
        {
            FlowInstance fi = Designs.Start(Designs.OneNode("appoint", "u1,u2"));
            // The two appointed handlers vote in turn: after u1 the node stays open for u2 alone,
            // and u2's vote moves it to the end.
            fi.NodeVerify("u1", "", "");
            Assert.Equal(("n1", "u2", 0), (fi.activity_id, fi.activity_uidlist, fi.finish));
            fi.NodeVerify("u2", "", "");
            Assert.Equal(("e", 2), (fi.activity_id, fi.finish));
            Assert.Equal(3, fi.AddTransitionRows.Count);
        }

        [Fact]
        public void JointVoteIsRefusedByAnyReject()
        {
            FlowInstance fi = Designs.Start(Designs.OneNode("appoint", "u1,u2"));
            // A reject in a joint vote waits for every vote, then concludes the request: finish is
            // 3 when the last vote agrees and 4 when it rejects, with a conclude row either way.
            fi.NodeReject("u1", "不同意", null);
            Assert.Equal(("u2", 0), (fi.activity_uidlist, fi.finish));
            fi.NodeVerify("u2", "", "");
            Assert.Equal(3, fi.finish);
            Assert.Equal(FlowTransitionType.conclude, fi.AddTransitionRows[2].state);

            fi = Designs.Start(Designs.OneNode("appoint", "u1,u2"));
            fi.NodeVerify("u1", "", "");
            fi.NodeReject("u2", "不同意", null);
            Assert.Equal(4, fi.finish);
            Assert.Equal(FlowTransitionType.conclude, fi.AddTransitionRows[2].state);
        }

        [Fact]
        public void NodeRejectGoesBackOrConcludesAtTheStart()
        {
            FlowInstance fi = Designs.Start(Designs.Linear);
            fi.NodeVerify("u1", "", "");
            // Rejecting at n2 steps back along the line into n2, to n1 and its handler, with
            // finish 1 and a reject row.
            Assert.Equal("", fi.NodeReject("u2", "退回", null));
            Assert.Equal(("n2", "n1", "u1", 1), (fi.previous_id, fi.activity_id, fi.activity_uidlist, fi.finish));
            Assert.Equal(("n1", FlowTransitionType.reject), (fi.AddTransitionRows[2].to_id, fi.AddTransitionRows[2].state));

            // n1's incoming line comes from start, so a reject there concludes with finish 4.
            Assert.Equal("", fi.NodeReject("u1", "退回", null));
            Assert.Equal(4, fi.finish);
            Assert.Equal(FlowTransitionType.conclude, fi.AddTransitionRows[3].state);
        }

        [Fact]
        public void OnlyTheCreatorCancelsAnUndecidedRequest()
        {
            FlowInstance fi = Designs.Start(Designs.Linear);
            // Only the creator c1 may cancel an undecided request; cancelling sets state to 2.
            Assert.Equal("操作失败，您只能撤销自己发起的流程", fi.NodeCancel("u1"));
            Assert.Equal("", fi.NodeCancel("c1"));
            Assert.Equal(2, fi.state);

            fi = Designs.Start(Designs.OneNode("appoint", "u1"));
            fi.NodeVerify("u1", "", "");
            // Once the single node has been decided, cancel is refused and state stays 0.
            Assert.Equal("操作失败，禁止撤销已处理完成的记录", fi.NodeCancel("c1"));
            Assert.Equal(0, fi.state);
        }

        [Fact]
        public void StatusAndColorFollowStateAndFinish()
        {
            FlowInstance fi = Designs.Start(Designs.OneNode("appoint", "u1"));
            Assert.Equal(("等待处理", "#409EFF"), (fi.GetStatus(), fi.GetColor()));
            fi.NodeVerify("u1", "", "");
            Assert.Equal(("审批通过", "#4caf50"), (fi.GetStatus(), fi.GetColor()));
            fi = Designs.Start(Designs.OneNode("appoint", "u1"));
            fi.NodeCancel("c1");
            Assert.Equal("已撤销", fi.GetStatus());
        }
    }
}
