/*
 * Shows a floating tip on a ShowTipNew message: the body must be a TipData, whose text, colour and
 * font style are copied onto the Text, which then rises 50 units over one second and is
 * deactivated. Awake registers with MsgFacade and records the start position that every tip
 * restarts from.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipContent : MonoBehaviour, MsgRegister
{
    public struct TipData
    {
        public string tip;
        public Color color;
        public FontStyle tipStyle;

        public void setValues(string text, Color textColor, FontStyle type)
        {
            tip = text;
            color = textColor;
            tipStyle = type;
        }
    }

    [SerializeField]
    private Text txt;

    private Vector2 originPos;
    private RectTransform rect;

    public void HandMsg(MsgType msg, object body = null)
    {
        if (msg == MsgType.ShowTipNew)
        {
            ShowTipNew(body);
        }
    }

    private void ShowTipNew(object tip)
    {
        // Unboxing cast: a null body or one that is not a TipData throws here.
        TipData td = (TipData)tip;

        txt.text = td.tip;
        txt.color = td.color;
        txt.fontStyle = td.tipStyle;

        rect.gameObject.SetActive(true);
        // Kills any running tween without completing it, so a new tip interrupts the old one and
        // the old OnComplete never hides the new text.
        rect.DOKill(false);

        rect.anchoredPosition = originPos;
        rect.DOAnchorPos(originPos + new Vector2(0,50), 1f).OnComplete(() =>
        {
            rect.gameObject.SetActive(false);
        });
    }

    private void Awake()
    {
        MsgFacade.Register(this);
        rect =  txt.GetComponent<RectTransform>();
        originPos = rect.anchoredPosition;
    }

    private void OnDestroy()
    {
        MsgFacade.DeRegister(this);
    }
}
