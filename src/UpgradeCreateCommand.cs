using Adp.Packable;
using Mediation;
using System.ComponentModel.DataAnnotations;

namespace Rallavel.Bmm;

/// <summary>
/// Defaults match Upgrade: Software is 1 and FileType is 0 when the caller leaves them out.
/// </summary>
public class UpgradeCreateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 版本
    /// </summary>
    [MaxLength(32)]
    public string Version { get; set; }

    /// <summary>
    /// 发行时间
    /// </summary>
    public DateTime PubDate { get; set; }

    /// <summary>
    /// 简介
    /// </summary>
    public string Introduction { get; set; }

    /// <summary>
    /// 软件类别（1：PC，2：Phone，3：IPad，4：IPhone，5：Android）
    /// </summary>
    public int Software { get; set; } = 1;

    /// <summary>
    /// 下载次数
    /// </summary>
    public int Download { get; set; }

    /// <summary>
    /// 类别 0:统一,2:js,3:css,4:jpg,5:gif,6:png
    /// </summary>
    public int FileType { get; set; } = 0;

    /// <summary>
    /// 下载相对路径
    /// </summary>
    [MaxLength(256)]
    public string FileUrl { get; set; }
}
