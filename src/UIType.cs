/// <summary>
/// UIManager 里的面板名
/// </summary>
public static class UIType
{
    public const string UIDisconnect = "UIDisconnect";
}
