using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Welnonex.Flow.Models
{
    /// <summary>
    /// FlowScheme表示工作流方案实体
    /// </summary>
    [Table("flow_scheme")]
    public class FlowScheme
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
        /// 流程编号
        /// </summary> 
        [StringLength(30)]
        public string code { get; set; }

        /// <summary>
        /// 流程类型
        /// </summary> 
        [StringLength(10)]
        public string type { get; set; }

        /// <summary>
        /// 流程名称
        /// </summary> 
        [StringLength(50)]
        public string title { get; set; }

        /// <summary>
        /// 流图json
        /// </summary>     
        public string content { get; set; }
        
        /// <summary>
        /// 创建时间
        /// </summary> 
        public long create { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary> 
        public long update { get; set; }
    }
}
