/*
 * Home screen matchmaking. Awake gives each player preview Image its own material from the shared
 * shader, coloured from colorsData by index, and shows the kick notice once after a kick. Pressing
 * start queues the Shop item with data false, so the queue skips it and finishes with StartMatch,
 * which sends C2G_StartMatch. After the reply, UpdateMatch counts seconds on the button and gives
 * up after 30 with a timeout page; mAlock keeps requests from overlapping.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class UIHomePage : BaseActivity
{
	#region 前后端逻辑
	private void Awake()
	{
		for (int i = playerMaterials.Count - 1; i >= 0; i--)
		{
			// Each Image gets a new Material so colouring one leaves the others unchanged;
			// colorsData needs at least as many entries as playerMaterials.
			playerMaterials[i].material = new Material(GlobalData.Instance.PlayerShader);
			playerMaterials[i].material.SetColor("_BodyColor", GlobalData.Instance.colorsData[i].bodyColor);
			playerMaterials[i].material.SetColor("_HandColor", GlobalData.Instance.colorsData[i].handColor);
		}

		if (GameController.Instance.isKick)
		{
			mKickPlayerPage.SetActive(true);
			GameController.Instance.isKick = false;
		}
	}

	private void Start()
    {
		LocalDB.SetPlayerRegistTime();
		MsgFacade.Register(this);
    }

	private void OnDestroy()
	{
		this.CancelInvoke("UpdateMatch");
		MsgFacade.DeRegister(this);
	}

	/// <summary>
	/// 开始匹配按钮
	/// 商店按钮
	/// 分享按钮
	/// </summary>
	public void OnClick(GameObject gameObject)
	{
		switch (gameObject.name)
		{
			case "Btn_StartMatch":
				{
					// 防止误点
					if (mAlock && isMatch)
					{
						// A press while matching cancels; a press while the request is still
						// awaiting falls through, and StartMatch then ignores it because mAlock is
						// set.
						CancelMatch();
						return;
					}

					// Queued with data false, the Shop item is skipped at once, the queue empties
					// and StartMatch runs as the finish callback.
					new UIItme("Shop", uIItmes, false);
					AddFinishCallback(uIItmes, StartMatch);
				}
				break;
			case "KickBtn":
				mKickPlayerPage.SetActive(false);
				break;
			default:
				return;
		}
	}

	void StartMatch()
	{
		if (GlobalData.isConnect && !mAlock && !isMatch)
		{
			LookPlayer().Coroutine();
		}
	}

	private async ETVoid LookPlayer()
	{
		// Locks before awaiting; isMatch is set only after the server replies, and a failed
		// request releases the lock.
		mAlock = true;
		try
		{
			await SessionComponent.Instance.Session.Call(new C2G_StartMatch());
		}
		catch (Exception)
		{
			// Releasing the lock on failure lets the player press start again; the exception is
			// still rethrown.
			mAlock = false;
			throw;
		}
		isMatch = true;
		// Unity's name-based invoke calls UpdateMatch now and then every second.
		this.InvokeRepeating("UpdateMatch", 0, 1f);
	}

	/// <summary>
	///退出匹配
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
		matchTxt.text = "开始游戏";
	}

	private async ETVoid CancelMatchMessage()
	{
		await SessionComponent.Instance.Session.Call(new C2MH_CancleMatch());
	}

	private void UpdateMatch()
	{
		// Shows the count and then increments it: the first tick shows 0, and the 30th tick,
		// showing 29, cancels.
		matchTxt.text = $"匹配中:{time++}";
		if(time >= 30)
		{
			CancelMatch();
			mtimeoutPage.SetActive(true);
		}
	}

	public void TimeOutPageClose()
	{
		mtimeoutPage.SetActive(false);
	}
    #endregion
	#region 业务逻辑
	private Button startGameBtn;
	private bool isMatch = false;
	/// <summary>
	/// 锁
	/// </summary>
	private bool mAlock = false;
	[SerializeField]
	private Text matchTxt;
	[SerializeField]
	private List<Image> playerMaterials;
	private int time = 0;
	[SerializeField]
	private GameObject mtimeoutPage;

	[SerializeField]
	private GameObject mKickPlayerPage;

	#endregion
}
