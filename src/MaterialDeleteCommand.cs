namespace Rallavel.Bmm;

/// <summary>
/// 删除材料请求
/// </summary>
public class MaterialDeleteCommand : IRequest<IPackable>
{
    /// <summary>
    /// 材料Id
    /// </summary>
    public Guid Id { get; set; }
}
