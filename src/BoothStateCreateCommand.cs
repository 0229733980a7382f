using Mediation;
using Adp.Packable;
using System.Runtime.InteropServices;
using System.ComponentModel.DataAnnotations;
using System;
using HotChocolate;

namespace Rallavel.Bmm
{
    /// <summary>
    /// 创建展位状态
    /// </summary>        
    public class BoothStateCreateCommand : IRequest<IPackable>
    {
        /// <summary>
        /// AutoMapper copies same-named members onto BoothState, Id included; ShowType2 has no
        /// entity counterpart and is applied in the profile's AfterMap.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 状态描述
        /// </summary>

        [MaxLength(256)]
        public string StateCaption { get; set; } = default!;

        /// <summary>
        /// 显示颜色
        /// </summary>

        public Optional<int> Color { get; set; }


        /// <summary>
        /// 空闲标识
        /// </summary>
        public Optional<bool> IsDefault { get; set; }


        /// <summary>
        /// 状态类型
        /// </summary>

        public Optional<int> ShowType2 { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public Optional<int> ShowIndex { get; set; }
        /// <summary>
        /// 所属展会 Id
        /// </summary>
        [MaxLength(64)]
        public string ExhibitionId { get; set; } = "";

    }
}
