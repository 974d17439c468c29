/*
 * Registers an empty click handler on the Button attached to this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    private void Start()
    {
        // Start throws if no Button is attached to this object.
        gameObject.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
    }

    private int test = 2;

    private void Update()
    {
    }
}
