namespace Welnonex.Flow
{
    /// <summary>
    /// 流转类型 FlowTransition.state
    /// </summary>
    public static class FlowTransitionType
    {
        public const int start = 0;    //发起
        public const int agree = 1;    //同意
        /// <summary>
        /// A single 2 among a node's votes refuses the whole joint vote.
        /// </summary>
        public const int reject = 2;   //驳回
        /// <summary>
        /// The tests show this state on the row that ends a request, whether the joint vote failed
        /// or a reject reached the start.
        /// </summary>
        public const int conclude = 3; //终结
    }
    /// <summary>
    /// 流转是否结束 FlowTransition.finish
    /// </summary>
    public static class FlowTransitionFinish
    {
        public const int unfinish = 0;
        public const int finish = 1;
    }
    /// <summary>
    /// 通知类型 FlowTransition.notice_type
    /// </summary>
    public static class NoticeType
    {
        public const int system = 0; //系统
        public const int start = 1;  //发起
        public const int task = 2;   //待办
        public const int notice = 3; //知会
    }
}
