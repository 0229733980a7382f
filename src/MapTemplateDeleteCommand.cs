namespace Rallavel.Bmm;

/// <summary>
/// 删除地图请求
/// </summary>
public class MapTemplateDeleteCommand : IRequest<IPackable>
{
    /// <summary>
    /// 地图Id
    /// </summary>
    public Guid Id { get; set; }
}
