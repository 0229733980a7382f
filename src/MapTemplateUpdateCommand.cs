namespace Rallavel.Bmm;

/// <summary>
/// 更新地图请求
/// </summary>
public class MapTemplateUpdateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 地图id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 更新字段对应的json数据
    /// </summary>
    public string? Update { get; set; }
}
