/*
 * Hides the version object on Awake, then polls every frame until ClientStaticConfig exists and
 * enables it, and shows it. Nothing here hides it again.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

public class FirstScene : MonoBehaviour
{
    [SerializeField]
    private GameObject version;
    private Button quit;

    private void Awake()
    {
        version.SetActive(false);
    }

    private void Update()
    {
        if (ClientStaticConfig.Instance == null)
        {
            return;
        }

        if (!version.activeSelf && ClientStaticConfig.Instance.VersionEnable)
        {
            version.SetActive(true);
        }
    }
}
