/*
 * Drives a 2D camera that, in Follow mode, eases its x position toward the midpoint of the
 * leftmost and rightmost actors. It also carries two box colliders sitting just outside the left
 * and right view edges. Awake sets up the camera, colliders and layer and publishes s_Instance.
 * Start spawns the control page, shows a countdown UI on countdown maps, copies the actors from
 * GameController and starts looping background music. GameController removes actors from this list
 * and sets the mode to Still at game over.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController s_Instance;

    public List<Actor> actors;

    private BoxCollider2D leftCollider;
    private BoxCollider2D rightCollider;
    private Camera cam;

    #region FollowMoveMode
    private float max_X;
    private float min_X;
    #endregion

    #region CameraMode
    [SerializeField, Tooltip("调整本场景相机移动模式")]
    public moveType CameramoveType = moveType.Follow;

    [SerializeField, Tooltip("调节摄像机自动移动速度"), Range(0f, 2f)]
    private float automaticSpeed = 1f;

    private const float developWidth = 1136;
    private const float developHeight = 640;
    private float mDevelopRate;
    private float mScreenRate;
    /*屏幕高度处理*/
    private float cameraRectHeightRate;
    /*屏幕宽度处理*/
    private float cameraRectWidthRate;
    #endregion 摄像机状态处理

    bool wait = true;
    void Awake()
    {
        cam = GetComponent<Camera>();
        s_Instance = this;

        cam.clearFlags = CameraClearFlags.SolidColor;
        // Rates are height over width. Example on a 1920x1080 screen: mScreenRate is 0.5625,
        // cameraRectHeightRate = 640 / (1136/1920*1080) ≈ 1.0016, and cameraRectWidthRate = 1136 /
        // (640/1080*1920) ≈ 0.9984.
        mDevelopRate = developHeight / developWidth;
        mScreenRate = (float)Screen.height / Screen.width;
        cameraRectHeightRate = developHeight / (developWidth / Screen.width * Screen.height);
        cameraRectWidthRate = developWidth / (developHeight / Screen.height * Screen.width);
        transform.position = new Vector3(0, 0, -10);

        actors = new List<Actor>();

        leftCollider = gameObject.AddComponent<BoxCollider2D>();
        rightCollider = gameObject.AddComponent<BoxCollider2D>();
        leftCollider.size = new Vector2(0.8f, 10);
        rightCollider.size = new Vector2(0.8f, 10);

        // The camera was just placed at x=0, so world x equals the local offset. With colliders
        // 0.8 wide, centres 0.4 beyond each viewport edge put their inner faces on the edges, and
        // they move with the camera.
        float leftx = cam.ViewportToWorldPoint(new Vector2(0, 0)).x - 0.4f;
        float rightx = cam.ViewportToWorldPoint(new Vector2(1, 0)).x + 0.4f;
        leftCollider.offset = new Vector2(leftx, 0);
        rightCollider.offset = new Vector2(rightx, 0);

        //相机不渲染聚光灯
        cam.cullingMask = ~(1 << 13);
        gameObject.layer = 12;
    }

    private void Start()
    {
        Instantiate(GlobalData.Instance.controlPagePrefabe);

        if(PlayerController.Instance.curMapType == MapType.CountDown)
        {
            UIManager.Instance.ShowUI("UICountDown");
        }
        //获取场景控制的角色
        actors = new List<Actor>(GameController.Instance.allActors.Values);

        //创建背景音乐
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        audio.clip = AudioManager.s_Instance.BackGroundAudio;
        audio.loop = true;
        audio.Play();
    }
    /// <summary>
    /// 设置跟随模式下目标
    /// </summary>
    void SetTartget()
    {
        wait = false;
        // Both bounds start at the controlled player's x, so the player is inside the range even
        // if absent from actors. Lerp by Time.deltaTime (the fixed step inside FixedUpdate) moves
        // a fraction of the gap each step. For example, at the default 0.02 step, a camera at 0
        // with midpoint 10 moves to 0.2; y is forced to 0.
        max_X = min_X = PlayerController.Instance.transform.position.x;
        foreach (var item in actors)
        {
            if (item.transform.position.x > max_X)
            {
                max_X = item.transform.position.x;
            }
            if (item.transform.position.x < min_X)
            {
                min_X = item.transform.position.x;
            }
        }
        transform.position = Vector3.Lerp(transform.position, new Vector3((max_X + min_X) / 2, 0, -10), Time.deltaTime);
    }

    private void FixedUpdate()
    {

        switch (CameramoveType)
        {
            // Still and Automatic both leave the camera where it is.
            case moveType.Still:
                break;
            case moveType.Automatic:
                break;
            case moveType.Follow:
                // SetTartget clears wait and the next line sets it back, so Follow mode recentres
                // on every physics step.
                if (wait)
                {
                    SetTartget();
                    wait = true;
                }

                break;
        }
    }

    /// <summary>
    /// Letterboxes when the screen is at least as tall as the design ratio, otherwise pillarboxes,
    /// centring the viewport rect either way.
    /// </summary>
    private void FitCamera()
    {
        if (mDevelopRate <= mScreenRate)
        {
            cam.rect = new Rect(0, (1 - cameraRectHeightRate) / 2, 1, cameraRectHeightRate);
        }
        else
        {
            cam.rect = new Rect((1 - cameraRectWidthRate) / 2, 0, cameraRectWidthRate, 1);
        }
    }

    public enum moveType
    {
        Still,
        Automatic,
        Follow,
    }
}
