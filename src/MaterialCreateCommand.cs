using System.ComponentModel.DataAnnotations;
using Adp.ObjectMapping;

namespace Rallavel.Bmm;

/// <summary>
/// 创建材料请求
/// </summary>
public class MaterialCreateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 编号
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 房屋标识
    /// </summary>
    [MaxLength(64)]
    public string HostId { get; set; } = "";

    /// <summary>
    /// 名称
    /// </summary>
    [MaxLength(128)]
    public string Name { get; set; }

    /// <summary>
    /// 文件数据（json）
    /// </summary>
    public string? Data { get; set; }

    /// <summary>
    /// 应用
    /// </summary>
    public int Software { get; set; } = 1;

    /// <summary>
    /// 版本
    /// </summary>
    [MaxLength(32)]
    public string Version { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public int FileType { get; set; } = 0;

    /// <summary>
    /// 下载地址
    /// </summary>
    [MaxLength(256)]
    public string FileUrl { get; set; }

    /// <summary>
    /// 发布日期
    /// </summary>
    public DateTime PubDate { get; set; }

    /// <summary>
    /// 序言
    ///</summary>
    public string Introduction { get; set; }

    /// <summary>
    /// 下载
    ///</summary>
    public int Download { get; set; }
}
