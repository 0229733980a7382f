using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using Adp.Domain.Entities.Auditing;

namespace Rallavel.Bmm
{
    /// <summary>
    /// 展位状态
    /// </summary>

    [Index(nameof(ExhibitionId), nameof(ShowIndex))]
    public class BoothState :  AuditedEntity<Guid>
    {
        /// <summary>
        /// 状态描述
        /// </summary>

        [MaxLength(256)]
        public string StateCaption { get; set; } = default!;

        /// <summary>
        /// 显示颜色
        /// </summary>

        public int Color { get; set; }


        /// <summary>
        /// 空闲标识
        /// </summary>
        public bool IsDefault { get; set; }


        /// <summary>
        /// 状态类型
        /// </summary>

        public BoothShowTypes ShowType { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int ShowIndex { get; set; }

        /// <summary>
        /// 所属展会 Id
        /// </summary>
        [MaxLength(64)]
        public string ExhibitionId { get; set; } = "";

    }
}
