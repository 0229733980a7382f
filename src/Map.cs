using Adp.Domain.Entities.Auditing;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;

namespace Rallavel.Bmm
{
    /// <summary>
    /// 地图
    /// </summary>
    [Index(nameof(ExhibitionId),nameof(HostId), nameof(ShowIndex), nameof(IsShow))]
    public class Map : AuditedEntity<Guid>
    {
        /// <summary>
        /// 地图名称
        /// </summary>
        [MaxLength(256)]
        public string? Name { get; set; }

        /// <summary>
        /// 地图英文名称
        /// </summary>
        [MaxLength(256)]
        public string? NameEn { get; set; }

        /// <summary>
        /// 地图简称
        /// </summary>
        [MaxLength(64)]
        public string? ShortName { get; set; }

        /// <summary>
        /// Height, Width and Offset have no initializer, so they start at 0 unless the create
        /// command sets them.
        /// </summary>
        public double Height { get; set; }

        public double Width { get; set; }

        public double Offset { get; set; }


        /// <summary>
        /// 展会Id
        /// </summary>
        [MaxLength(64)]
        public string ExhibitionId { get; set; } = "";

        /// <summary>
        /// 主办方
        /// </summary>
        [MaxLength(64)]
        public string HostId { get; set; } = "";

        /// <summary>
        /// 修剪比例
        /// </summary>
        public double TrimScale { get; set; } = 1;

        /// <summary>
        /// 比例
        /// </summary>
        public double Scale { get; set; } = 1;

        /// <summary>
        /// 显示排序
        /// </summary>
        public int ShowIndex { get; set; } = 0;

        /// <summary>
        /// 内部展馆
        /// </summary>
        [MaxLength(200)]
        public string ExRoom { get; set; } = string.Empty;

        /// <summary>
        /// 背景最后刷新时间
        /// </summary>
        public DateTime LastBgTime { get; set; } = DateTime.Now;

        /// <summary>
        /// 地图背景
        /// </summary>
        [MaxLength(256)]
        public string BackImage { get; set; } = string.Empty;

        /// <summary>
        /// X轴
        /// </summary>
        public double XZero { get; set; } = 0;

        /// <summary>
        /// Y轴
        /// </summary>
        public double YZero { get; set; } = 0;

        /// <summary>
        /// 水平dpi
        /// </summary>
        public double HDPI { get; set; } = 300;

        /// <summary>
        /// 垂直dpi
        /// </summary>
        public double VDPI { get; set; } = 300;

        /// <summary>
        /// 单位
        /// </summary>
        
        public string PageUnits { get; set; } = "米";

        /// <summary>
        /// 数据状态
        /// </summary>
        public ChangeState RowState { get; set; } = ChangeState.Normal;

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; } = true;
    }
}
