using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace Rallavel.Bmm;

/// <summary>
/// Stored material; a HostId that is empty or null marks it as shared with every host in
/// MaterialStore lists.
/// </summary>
public class Material : AuditedEntity<Guid>
{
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
}
