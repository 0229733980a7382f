namespace Rallavel.Bmm;

/// <summary>
/// 展位成交状态
/// </summary>
public enum DealStateType
{
}
