namespace Welnonex.Flow
{
    /// <summary>
    /// 数据状态
    /// </summary>
    public enum TagState
    {
        /// <summary>
        /// 已完成（通过）
        /// </summary>
        Ok = 1,
        /// <summary>
/// 未完成
/// </summary>
No = 2,
        /// <summary>
        /// 回退了
        /// </summary> 
        Reject = 3
    }
}
