namespace Rallavel.Bmm;

/// <summary>
/// 更新展馆请求
/// </summary>
public class MapUpdateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 展馆id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 更新字段对应的json数据
    /// </summary>
    public string? Update { get; set; }
}
