/*
 * Touch buttons for the local player. UIInputLeftButton sets the actor's StickX to -1 or 1 while
 * held and back to 0 on release, tinting its image green while pressed. UIInputRightButton only
 * sets a flag on press and lets Update act on it: the Top button asks for a door switch or a jump,
 * the Down button for a door switch.
 */
using ETModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 左侧按钮,包括往左碰撞,往右碰撞
/// </summary>
public class UIInputLeftButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public enum ButtonType
	{
		Left,
		Right
	}

	[SerializeField]
	private Image image;
	[SerializeField]
	private ButtonType type;

	#region 点击、抬起事件
	public void OnPointerDown(PointerEventData eventData)
	{
		switch (type)
		{
			case ButtonType.Left:
				PlayerController.Instance.actor.StickX = -1;
				break;
			case ButtonType.Right:
				PlayerController.Instance.actor.StickX = 1;
				break;
		}
		image.color = Color.green;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		image.color = Color.white;
		// Release always zeroes StickX, even if the other direction button is still held.
		PlayerController.Instance.actor.StickX = 0;
	}
	#endregion
}

/// <summary>
/// 右侧按钮,包括跳跃,切换场景
/// </summary>
public class UIInputRightButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public enum ButtonType
	{
		Top,
		Down
	}

	[SerializeField]
	private Image image;
	[SerializeField]
	private ButtonType type;

	/// <summary>
	/// 短按松开跳跃
	/// </summary>
	private bool clickUp;
	/// <summary>
	/// 短按过门
	/// </summary>
	private bool clickDown;

	private void Update()
	{
		// Flags are consumed at most once per frame, so several presses within one frame count as
		// one.
		if (clickDown)
		{
			OnClickDown();
			clickDown = false;
		}
		if (clickUp)
		{
			OnClickUp();
			clickUp = false;
		}
	}

	#region 点击、抬起事件
	public void OnPointerDown(PointerEventData eventData)
	{
		switch (type)
		{
			case ButtonType.Top:
				// Top sets clickUp and Down sets clickDown; the names follow the action, not the
				// pointer phase.
				clickUp = true;
				break;
			case ButtonType.Down:
				clickDown = true;
				break;
		}
		image.color = Color.green;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		image.color = Color.white;
	}

	public void OnClickUp()
	{
		// On layer 11 with canEnterDoor, Top sends SwitchDoor with State 1; in every other case it
		// requests a jump through needJump.
		if (PlayerController.Instance.canEnterDoor && PlayerController.Instance.gameObject.layer == 11)
		{
			C2C_Actor_SwitchDoor c2C_Actor_SwitchDoor = new C2C_Actor_SwitchDoor();
			c2C_Actor_SwitchDoor.State = 1;
			SessionComponent.Instance.Session.Send(c2C_Actor_SwitchDoor);
		}
		else
		{
			PlayerController.Instance.needJump = true;
		}
	}

	public void OnClickDown()
	{
		// Down sends SwitchDoor with State 0 only when the player is not on layer 11.
		if (PlayerController.Instance.gameObject.layer != 11)
		{
			C2C_Actor_SwitchDoor c2C_Actor_SwitchDoor = new C2C_Actor_SwitchDoor();
			c2C_Actor_SwitchDoor.State = 0;
			SessionComponent.Instance.Session.Send(c2C_Actor_SwitchDoor);
		}
	}
	#endregion
}
