using System.ComponentModel.DataAnnotations;

namespace Rallavel.Bmm;

/// <summary>
/// 创建地图请求
/// </summary>
public class MapTemplateCreateCommand : IRequest<IPackable>
{
    /// <summary>
    /// 地图ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 房屋Id
    /// </summary>
    [MaxLength(64)]
    public string HostId { get; set; } = string.Empty;

    /// <summary>
    /// 名称
    /// </summary>
    [MaxLength(256)]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// 内部标识
    /// </summary>
    [MaxLength(128)]
    public string ExRoom { get; set; } = string.Empty;

    /// <summary>
    /// 单位
    /// </summary>
    [MaxLength(8)]
    public string PageUnits { get; set; } = "米";
    
    /// <summary>
    /// X0
    /// </summary>
    public double XZero { get; set; }
    
    /// <summary>
    /// Y0
    /// </summary>
    public double YZero { get; set; }
    
    /// <summary>
    /// 舞台X比例
    /// </summary>
    public double TrimScale { get; set; }
    
    /// <summary>
    /// 水平分辨率
    /// </summary>
    public double HDPI { get; set; }
    
    /// <summary>
    /// 垂直分辨率
    /// </summary>
    public double VDPI { get; set; }

    /// <summary>
    /// 背景
    /// </summary>
    [MaxLength(256)]
    public string BackImage { get; set; } = string.Empty;
    
    /// <summary>
    /// 地图数据 （json格式）
    /// </summary>
    public string? ShapeData { get; set; }
}
