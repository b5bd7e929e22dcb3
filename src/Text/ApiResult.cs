namespace Welnonex.Text
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class ApiResult<T>
    {
        /// <summary>
        /// Check sets this false and gives the first failure's message.
        /// </summary>
        public bool success { get; set; }    //是否成功
        public string message { get; set; }  //提示信息
    }
}
