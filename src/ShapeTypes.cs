namespace Rallavel.Bmm;

/// <summary>
/// 图表的类型
/// </summary>
public enum ShapeTypes
{
}
