/*
 * Maps one row of the flow_transition table through data annotations; the length limits restrict
 * what validation accepts and may shape the generated column sizes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Welnonex.Flow.Models
{
    /// <summary>
    /// 转办数据模型
    /// </summary>
    [Table("flow_transition")]
    public class FlowTransition
    {
        /// <summary>
        /// The primary key is a required string of up to 50 characters, so the code that creates a
        /// row must assign it.
        /// </summary>
        [Key]
        [Required]
        [StringLength(50)]
        public string id { get; set; }
        /// <summary>
        /// This key is capped at 10 characters, much shorter than the other string fields.
        /// </summary>
        [StringLength(10)]
        public string wkey { get; set; }
        [StringLength(50)]
        public string instance_id { get; set; }
        [StringLength(30)]
        public string from_id { get; set; }
        [StringLength(30)]
        public string from_name { get; set; }
        [StringLength(30)]
        public string to_id { get; set; }
        [StringLength(30)]
        public string to_name { get; set; }
        public int state { get; set; }
        public int finish { get; set; }
        public long create { get; set; }
        [StringLength(30)]
        public string userid { get; set; }
        [StringLength(30)]
        public string username { get; set; }
        /// <summary>
        /// Unlike the other strings, remarks has no length limit.
        /// </summary>
        public string remarks { get; set; }
        public int notice_type { get; set; }
        public long notice_time { get; set; }
        [StringLength(50)]
        public string notice_msgid { get; set; }
        [StringLength(50)]
        public string notice_userid { get; set; }
    }
}
