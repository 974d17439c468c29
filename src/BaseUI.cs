/*
 * Base for panels: Start adds the click sound to every child button, inactive ones included, and
 * registers with MsgFacade, which passes each message to the overridable mHandMsg. Show registers
 * again while Hide, OnBack and OnDestroy deregister; Register skips duplicates, so repeated Show
 * calls add no second entry.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseUI : MonoBehaviour,MsgRegister
{
    void Start()
    {
        Button[] buttons = GetComponentsInChildren<Button>(true);

        foreach (var item in buttons)
        {
            item.onClick.AddListener(AudioManager.s_Instance.OnClickAudio);
        }

        MsgFacade.Register(this);
    }

    public void HandMsg(MsgType msg, object body = null)
    {
        mHandMsg(msg, body);
    }

    public virtual void Show(object data = null)
    {
        MsgFacade.Register(this);
    }

    protected virtual void mHandMsg(MsgType msg, object body = null)
    {
    }

    public virtual void OnBack()
    {
        // 关闭UI
        UIManager.Instance.HideUI(this.gameObject.name);
        MsgFacade.DeRegister(this);
    }

    // 如果不使用默认的OnBack()则需要重写Hide进行回收
    public virtual void Hide()
    {
        MsgFacade.DeRegister(this);
    }

    private void OnDestroy()
    {
        MsgFacade.DeRegister(this);
    }
}
