namespace Rallavel.Bmm;

/// <summary>
/// 更新升级请求
/// </summary>
public class UpgradeUpdateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 升级id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 更新字段对应的json数据
    /// </summary>
    public string? Update { get; set; }
}
