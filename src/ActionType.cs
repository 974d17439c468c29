using ETModel;

/// <summary>
/// C2C_Actor_Brocast 的 Type: 取自 GameBrocast, 两者不会不一致
/// </summary>
public static class ActionType
{
    public const int Collection = (int)GameBrocast.Collect;
    public const int FallGround = (int)GameBrocast.FallGround;
    public const int Countdown = (int)GameBrocast.OpenDoor;
    public const int MoveBox = (int)GameBrocast.BoxHor;
    public const int Reborn = (int)GameBrocast.PlayerChange;
}
