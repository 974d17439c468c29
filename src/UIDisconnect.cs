/*
 * Disconnect panel: on Start it ends the game and wires its first child button, with previous
 * listeners removed, to hide this panel, switch scene and run the reconnect login.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 断线界面
/// </summary>
public class UIDisconnect : BaseUI
{
    Button quitBtn;

    void Start()
    {
        quitBtn = GetComponentInChildren<Button>();
        quitBtn.onClick.RemoveAllListeners();
        quitBtn.onClick.AddListener(OnClickBackToGameLogin);
        GameController.Instance.GameOver();
    }

    bool inGame;

    public async void OnClickBackToGameLogin()
    {
        UIManager.Instance.HideUI("UIDisconnect");
        GameController.Instance.SwitchScene(1, true);
        await ETModel.LoginHelper.OnReconnectLoginAsync();
    }

    public override void Show(object data = null)
    {
        base.Show(data);

        // data must be a bool here; null or another type throws on unboxing.
        inGame = (bool)data;
    }
}
