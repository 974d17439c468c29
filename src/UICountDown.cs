/*
 * Counts the second field down once per second, showing it as mm:ss, and sends a level-failed
 * notice over the session when it reaches zero. Start publishes the instance through s_Instance
 * and starts the coroutine; SecondDelay adds secondDelay seconds while the loop runs.
 */
using ETModel;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倒计时类
/// </summary>
public class UICountDown : BaseUI
{
    [Header("倒计时"), Range(0, 3600)]
    public int second = 90;
    public int secondDelay = 2;

    [SerializeField]
    protected Text timeText;

    public static UICountDown s_Instance;

    void Start()
    {
        s_Instance = this;
        StartCoroutine(CountDownTime());
    }


    //时间延长
    public void SecondDelay()
    {
        second += secondDelay;
    }

    protected static string FormatTime(float seconds)
    {
        StringBuilder t = new StringBuilder();
        // For example 90 seconds gives 01:30; hours are not shown, so minutes wrap back to 00 at
        // each full hour.
        System.TimeSpan ts = new System.TimeSpan(0, 0, 0, System.Convert.ToInt32(seconds));
        t.Append(ts.Minutes.ToString("00"));
        t.Append(":");
        t.Append(ts.Seconds.ToString("00"));
        return t.ToString();
    }

    IEnumerator CountDownTime()
    {
        WaitForSeconds delay = new WaitForSeconds(1);

        // If second is already zero or less, the failure message is sent at once with no display
        // update.
        while (second > 0)
        {
            // The wait comes before the decrement, so the text first changes one second after
            // start.
            yield return delay;
            second--;
            timeText.text = FormatTime(second);
        }


        C2MP_Actor_LevelFailed_Ntt c2MsActorLevelFailedNtt = new C2MP_Actor_LevelFailed_Ntt();
        SessionComponent.Instance.Session.Send(c2MsActorLevelFailedNtt);
    }
}
