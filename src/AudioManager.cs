/*
 * Plays sound effects through the single AudioSource on this GameObject, and holds the background
 * clip that CameraController plays on its own source. Awake publishes the instance through
 * s_Instance, so a later instance's Awake replaces it, and keeps the object across scene loads.
 * Every effect swaps the clip and restarts playback, so a new sound cuts off one still playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager s_Instance;

    [HideInInspector]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip jumAudio;
    [SerializeField]
    private AudioClip deadAudio;
    [SerializeField]
    private AudioClip goldAudio;
    [SerializeField]
    private AudioClip buttonClip;

    #region backGround
    public AudioClip BackGroundAudio;
    #endregion
    void Awake()
    {
        s_Instance = this;
        audioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(this);
    }

    //金币
    /// <summary>
    /// 加载金币 音乐单次播放
    /// </summary>
    public void GoldAudio()
    {
        audioSource.clip = goldAudio;
        audioSource.Play();
    }
    /// <summary>
    /// 按钮点击音效
    /// </summary>
    public void OnClickAudio()
    {
        audioSource.clip = buttonClip;
        audioSource.Play();
    }
    /// <summary>
    /// 角色的动作音效
    /// </summary>
    /// <param name="state">动作状态</param>
    public void ActorActionAudio(ActorAniamtionState state)
    {
        // States other than Jump and Dead play nothing and leave the current clip untouched.
        switch (state)
        {
            case ActorAniamtionState.Jump:
                audioSource.clip = jumAudio;
                audioSource.Play();
                break;
            case ActorAniamtionState.Dead:
                audioSource.clip = deadAudio;
                audioSource.Play();
                break;
            default:
                break;
        }
    }
}
