/// <summary>
/// MsgFacade 转发的消息类型
/// </summary>
public enum MsgType
{
    HideAllUI,
    StartGame,
    GameOver,
    ShowTipNew,
}
