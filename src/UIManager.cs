/*
 * Keeps every BaseUI under this object, inactive ones included, in the static allUiDict keyed by
 * GameObject name, and shows or hides panels by that name. ShowUI activates a panel, records it in
 * displayUI, runs the optional show callback and then the panel's Show; HideUI deactivates it,
 * runs and clears the stored hide callback, removes it from displayUI and calls its Hide. A
 * HideAllUI message deactivates everything in displayUI without calling Hide or the hide callback.
 */
using UnityEngine;
using System.Collections.Generic;

// 管理界面的显示和隐藏（所有UI）

public class UIManager : MonoBehaviour, MsgRegister
{
    private System.Action hideAction;

    public static Dictionary<string, BaseUI> allUiDict;
    public static UIManager Instance;
    private void Awake()
    {
        MsgFacade.Register(this);
        Instance = this;
        allUiDict = new Dictionary<string, BaseUI>();
        List<BaseUI> childern = new List<BaseUI>(GetComponentsInChildren<BaseUI>(true));
        foreach (BaseUI ui in childern)
        {
            // Indexer assignment: with duplicate names the last child found wins instead of
            // throwing.
            allUiDict[ui.gameObject.name] = ui;
        }
    }

    /// <summary>
    /// 展示面板
    /// </summary>
    /// <param name="name">面板名称</param>
    /// <param name="data">参数</param>
    /// <param name="_showAction">回调</param>
    /// <param name="_hideAction">回调</param>
    public void ShowUI(string name, object data = null, System.Action _showAction = null, System.Action _hideAction = null)
    {
        // 找到对应的脚本
        BaseUI ui;
        if (allUiDict.TryGetValue(name, out ui))
        {
            ui.gameObject.SetActive(true);

            // No duplicate check, so a panel shown twice is recorded twice, and HideUI's Remove
            // takes out only one entry.
            displayUI.Add(ui);

            // Only one hide callback is kept; passing null leaves the previous one, and it runs on
            // the next HideUI.
            if(_hideAction!= null)
                hideAction = _hideAction;

            if (_showAction != null)
            {
                // The show callback runs before ui.Show, so it sees the panel active but not yet
                // given its data.
                _showAction();
            }
            ui.Show(data);
        }
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    /// <param name="name">面板名称</param>
    public void HideUI(string name)
    {
        // 找到对应的脚本
        BaseUI ui;
        if (allUiDict.TryGetValue(name, out ui))
        {
            ui.gameObject.SetActive(false);
            
            if(hideAction != null)
            {
                // Cleared before invoking, so a callback that calls HideUI again does not rerun
                // itself and can store a new callback through ShowUI.
                System.Action action = hideAction;
                hideAction = null;
                action();
            }

            if (displayUI.Contains(ui))
                displayUI.Remove(ui);

            ui.Hide();
        }
        else
        {
            Debug.LogError("集合中未查到当前Object");
        }
       
    }

    private void OnDestroy()
    {
        MsgFacade.DeRegister(this);
    }

    private List<BaseUI> displayUI = new List<BaseUI>();

    public void HandMsg(MsgType msg, object body = null)
    {
        switch (msg)
        {
            case MsgType.HideAllUI:
                foreach (BaseUI item in displayUI)
                {
                    item.gameObject.SetActive(false);
                }
                // Hide is not called here, so these panels stay registered with MsgFacade.
                displayUI.Clear();
                break;
            case MsgType.StartGame:
            case MsgType.GameOver:
                break;
        }
    }
}
