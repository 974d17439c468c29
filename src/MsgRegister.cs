/// <summary>
/// 消息监听者: MsgFacade 把消息转给每个注册的监听者
/// </summary>
public interface MsgRegister
{
    void HandMsg(MsgType msg, object body = null);
}
