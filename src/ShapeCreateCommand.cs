using Adp.Packable;
using HotChocolate;
using HotChocolate.Types;
using Mediation;
using System.ComponentModel.DataAnnotations;

namespace Rallavel.Bmm;

/// <summary>
/// ShapeManager.CreateAsync turns this into a new Shape by AutoMapper name matching, so its
/// property names must stay equal to Shape's. Follow and BoothCodeLocation default to 0 in the
/// schema when omitted.
/// </summary>
public class ShapeCreateCommand : IRequest<IPackable>
{
    /// <summary>
    /// Copied by name onto the new Shape's Id.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 平面图框id
    /// </summary>
    public Guid MapId { get; set; }

    /// <summary>
    /// 级联展位Id
    /// </summary>
    [MaxLength(64)]
    public string AreaId { get; set; }

    /// <summary>
    /// 展位对应商品类目
    /// </summary>
    public Guid? CommodityId { get; set; }

    /// <summary>
    /// 展位成交状态
    /// </summary>
    public DealStateType DealState { get; set; }

    /// <summary>
    /// 可管理展位状态（可订约、已订约、付款中、已付款、报名中、已报名等）
    /// </summary>
    public int Containers { get; set; }

    /// <summary>
    /// 摊位图形
    /// </summary>
    public int ShapeIndex { get; set; }

    /// <summary>
    /// 图表的旋转角度
    /// </summary>
    public double Angle { get; set; }

    /// <summary>
    /// 图表的类型
    /// </summary>
    public ShapeTypes ShapeType { get; set; }

    /// <summary>
    /// 边框颜色
    /// </summary>
    public int BorderColor { get; set; }

    /// <summary>
    /// 填充颜色
    /// </summary>
    public int FillColor { get; set; }

    /// <summary>
    /// 文字标签
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// 坐标节点
    /// </summary>
    public string Nodes { get; set; }

    /// <summary>
    /// 摊位编号
    /// </summary>
    [MaxLength(128)]
    public string BoothCode { get; set; }

    /// <summary>
    /// 展位开口方向
    /// </summary>
    public string OpeningDirection { get; set; }

    /// <summary>
    /// 展位面积
    /// </summary>
    public double BoothArea { get; set; }

    /// <summary>
    /// 展位高度
    /// </summary>
    public double Height { get; set; }

    /// <summary>
    /// 宽度
    /// </summary>
    public double Width { get; set; }

    /// <summary>
    /// 声明长度
    /// </summary>
    public double Length { get; set; }

    /// <summary>
    /// 层级状态
    /// </summary>
    public Guid StateId { get; set; }

    /// <summary>
    /// 展位组，组相同表示同为一家企业
    /// </summary>
    public Guid GroupId { get; set; }

    /// <summary>
    /// 订单Id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 边框样式
    /// </summary>
    public int BorderStyle { get; set; }

    /// <summary>
    /// 边框粗细度
    /// </summary>
    public double BorderWidth { get; set; }

    /// <summary>
    /// 透明度
    /// </summary>
    public double Transparency { get; set; }

    /// <summary>
    /// 指定客户姓名
    /// </summary>
    [MaxLength(64)]
    public string AssignUserName { get; set; }

    /// <summary>
    /// 指定客户所属部门
    /// </summary>
    [MaxLength(64)]
    public string AssignDepName { get; set; }

    /// <summary>
    /// 记录状态
    /// </summary>
    public ChangeState RowState { get; set; }

    /// <summary>
    /// 订金缴纳情况(-1：合同到期未交款 0：未预定 1：已预定 2：已缴费)
    /// </summary>
    public int ReserveState { get; set; }

    /// <summary>
    /// 跟进状态(0：未预定 1：跟进中 2：已预定)
    /// </summary>
    [DefaultValue(0)]
    public Optional<int> Follow { get; set; }

    /// <summary>
    /// (位置+1) 展位编号的位置(目前支持：1 上 2 下)
    /// </summary>
    [DefaultValue(0)]
    public Optional<int> BoothCodeLocation { get; set; }

    /// <summary>
    /// 展位编号文字大小（比例:相对标准字体大小估值）
    /// </summary>
    public double BoothCodeFontRate { get; set; }

    /// <summary>
    /// 是否显示展位编号
    /// </summary>
    public bool IsShowBoothCode { get; set; }

    /// <summary>
    /// 企业名称要显示的位置（0 不显示 1 展位左 2 展位上 3 展位右 4展位下）
    /// </summary>
    public int CompNameLocation { get; set; }

    /// <summary>
    /// 企业名称文字大小（比例:相对标准字体大小估值）
    /// </summary>
    public double CompNameFontRate { get; set; }

    /// <summary>
    /// 移动站显示企业名称
    /// </summary>
    public bool IsShowCompName { get; set; }


    /// <summary>
    /// 长度（米）位置（0 不显示 1 展位左 2 展位上 3 展位右 4展位下）
    /// </summary>
    public int LengthLocation { get; set; }

    /// <summary>
    /// 长度（米）文字大小（比例:相对标准字体大小估值）
    /// </summary>
    public double LengthFontRate { get; set; }

    /// <summary>
    /// 长度（米）移动站显示长度（米）
    /// </summary>
    public bool IsShowLength { get; set; }


    /// <summary>
    /// 宽度（米）（0 不显示 1 展位左 2 展位上 3 展位右 4展位下）
    /// </summary>
    public int WidthLocation { get; set; }

    /// <summary>
    /// 宽度（米）文字大小（比例:相对标准字体大小估值）
    /// </summary>
    public double WidthFontRate { get; set; }

    /// <summary>
    /// 宽度（米）移动站显示宽度（米）
    /// </summary>
    public bool IsShowWidth { get; set; }


    /// <summary>
    /// 展位面积（平方米）（0 不显示 1 展位左 2 展位上 3 展位右 4展位下）默认位置不显示
    /// </summary>
    public int BoothAreaLocation { get; set; }

    /// <summary>
    /// 展位面积（平方米）文字大小（比例:相对标准字体大小估值）
    /// </summary>
    public double BoothAreaFontRate { get; set; }

    /// <summary>
    /// 展位面积（平方米）移动站显示展位面积（平方米）
    /// </summary>
    public bool IsShowBoothArea { get; set; }

    /// <summary>
    /// 保留理由
    /// </summary>
    [MaxLength(256)]
    public string ReserveRemark { get; set; }

    /// <summary>
    /// 缴费状态
    /// </summary>
    [MaxLength(32)]
    public string PayState { get; set; }

    /// <summary>
    /// 签约状态
    /// </summary>
    [MaxLength(32)]
    public string SigningState { get; set; }
}
