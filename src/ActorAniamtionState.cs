/// <summary>
/// 角色动画状态: 以 int 同步给其他玩家
/// </summary>
public enum ActorAniamtionState
{
    Idle,
    Run,
    Jump,
    Push,
    Dead,
}

//箱子类型: 水平推动 / 垂直抬起
public enum BoxType
{
    BoxHl,
    BoxVl,
}

//平台移动方向
public enum MoveDirection
{
    Horizontal,
    Vertical,
}

//陷阱类型
public enum TrapType
{
}

//玩家颜色
public enum ColorType
{
}
