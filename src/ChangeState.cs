namespace Rallavel.Bmm;

/// <summary>
/// 数据状态
/// </summary>
public enum ChangeState
{
    Normal
}
