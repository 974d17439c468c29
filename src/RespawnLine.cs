/*
 * Sends a player that touches this line back to a point fixed relative to the main camera, and
 * flags its Actor as reborn.
 */
using UnityEngine;

public class RespawnLine : MonoBehaviour
{
    [SerializeField]
    protected float pointX;
    [SerializeField]
    protected float pointY;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && collision.TryGetComponent(out Actor actor))
        {
            float curX = GameObject.FindGameObjectWithTag("MainCamera").transform.position.x;
            float curY = GameObject.FindGameObjectWithTag("MainCamera").transform.position.y;
            actor.rebirth = true;
            // The target is the camera's x and y plus pointX and pointY, at z 0. For example, a
            // camera at (10, 2) with offset (-3, 4) gives (7, 6).
            collision.transform.position = new Vector3(curX + pointX, curY + pointY, 0f);
        }
    }
}
