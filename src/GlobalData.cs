/// <summary>
/// 设置全局参数
/// </summary>
public class GlobalData
{
    /// <summary>
    /// CarAiManager passes this as each car's path duration; because the paths are speed-based, it
    /// acts as units per second.
    /// </summary>
    public const float MoveSpeed = 10;
    
    public static bool GameStart;

    public const float GameDownTime = 90;
    
    public const float BoundaryDistance = 125;

    public const float SpinSpeed = 8;
    /// <summary>
    /// 落地消失时间
    /// </summary>
    public const float BuildClean = 3;
}
