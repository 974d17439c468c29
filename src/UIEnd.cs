using ETModel;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class UIEnd : BaseUI
{
	#region 前后端逻辑
	/// <summary>
	/// 再来一局
	/// </summary>
	[SerializeField]
	private Button playerAgain;
	/// <summary>
	/// 返回首页
	/// </summary>
	[SerializeField]
	private Button backtoGameLogin;
	/// <summary>
	/// 匹配文本
	/// </summary>
	private Text matchTxt;
	/// <summary>
	/// 超时匹配界面
	/// </summary>
	[SerializeField]
	private GameObject timeOutMatch;

	/// <summary>
	/// 锁
	/// </summary>
	private bool mAlock = false;
	private int time = 0;
    private void Start()
    {
        playerAgain.onClick.AddListener(PlayAgain);
        backtoGameLogin.onClick.AddListener(OnBackGamoLogin);
		matchTxt = playerAgain.GetComponentInChildren<Text>();
		GameController.Instance.GameOver();
		AdMgrHelper.ShowAD(ClientStaticConfig.Instance.EnableEndUIAD, null, null, null, null, null, null);
    }

	/// <summary>
	/// Disabling runs OnBack, which hides the panel through UIManager and deregisters it.
	/// </summary>
	private void OnDisable()
	{
		OnBack();
	}

	private void OnDestroy()
	{
		// Stops the repeating timer if the panel is destroyed mid-match.
		this.CancelInvoke("UpdateMatch");
	}

	/// <summary>
	/// 再来一局
	/// </summary>
	private void PlayAgain()
	{
		// Ignores the click while offline, while a request is pending, or while already matching.
		if (GlobalData.isConnect && !mAlock && !isMatch)
		{
			LookPlayer().Coroutine();
		}
	}

	private async ETVoid LookPlayer()
	{
		// Locks before awaiting so repeated clicks are ignored; isMatch is set only after the
		// server replies, a failed request releases the lock, and a reply after a cancel is ignored.
		mAlock = true;
		try
		{
			await SessionComponent.Instance.Session.Call(new C2G_StartMatch());
		}
		catch (Exception)
		{
			mAlock = false;
			throw;
		}
		if (!mAlock)
		{
			return;
		}
		isMatch = true;
		this.InvokeRepeating("UpdateMatch", 0, 1f);
	}

	/// <summary>
	/// 返回首页
	/// </summary>
	private void OnBackGamoLogin()
	{
		AdMgrHelper.ShowAD(ClientStaticConfig.Instance.EnableBackToGamelogin, null, null, null, null, null, null);
		// Cancels a match that was started or is still being requested.
		if (mAlock)
		{
			CancelMatch();
		}
		GameController.Instance.SwitchScene(1,true);
	}

	bool isMatch = false;
	/// <summary>
	/// 退出匹配
	/// </summary>
	private void CancelMatch()
	{
		mAlock = false;
		if (GlobalData.isConnect)
		{
			CancelMatchMessage().Coroutine();
		}
		this.CancelInvoke("UpdateMatch");
		time = 0;
		isMatch = false;
		matchTxt.text = "再来一局";
	}

	private async ETVoid CancelMatchMessage()
	{
		await SessionComponent.Instance.Session.Call(new C2MH_CancleMatch());
	}

	private void UpdateMatch()
	{
		// Shows the count before incrementing, 0 to 29; on the 30th tick, about 29 seconds in,
		// matching is cancelled and the timeout page shown.
		matchTxt.text = $"匹配中:{time++}";
		if (time >= 30)
		{
			CancelMatch();
			timeOutMatch.SetActive(true);
		}
	}

	public void TimeOutPageClose()
	{
		timeOutMatch.SetActive(false);
	}
	#endregion
}
