namespace Rallavel.Bmm;

/// <summary>
/// 状态类型
/// </summary>
public enum BoothShowTypes
{
    MismatchError,
    MismatchWarn
}
