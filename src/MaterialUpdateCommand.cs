namespace Rallavel.Bmm;

/// <summary>
/// 更新材料请求
/// </summary>
public class MaterialUpdateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 材料id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 更新字段对应的json数据
    /// </summary>
    public string? Update { get; set; }
}
