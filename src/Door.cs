/*
 * A Key-tagged object entering the trigger is destroyed, and the closed door object is swapped for
 * the open one. While the door is open, a player inside sets PlayerController's canEnterDoor, and
 * leaving clears it.
 */
using ETModel;
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    protected GameObject door_Close;
    [SerializeField]
    protected GameObject door_Open;

    protected bool isOpen;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Key"))
        {
            Destroy(collision.gameObject);
            door_Close.gameObject.SetActive(false);
            door_Open.gameObject.SetActive(true);
            isOpen = true;

            return;
        }
    }

    /// <summary>
    /// This uses Stay rather than Enter, so a player already inside when the door opens is caught
    /// on the next physics step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isOpen && collision.CompareTag("Player"))
        {
            PlayerController.Instance.canEnterDoor = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            PlayerController.Instance.canEnterDoor = false;
        }
    }
}
