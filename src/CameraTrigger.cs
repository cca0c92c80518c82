/*
 * Trigger volume that retargets the CameraRoot found by its tag when the player touches or leaves
 * it, and can tween the main camera's orthographic size. OnCollid handles all three trigger types,
 * but the 2D trigger callbacks act only for the Trigger type.
 */
using UnityEngine;
/*
    当玩家触发时
    把摄像机的看点改到mCameraTarget
    当离开时，改到玩家
 */
public class CameraTrigger : MonoBehaviour, IJumperCollider
{
    public CameraTriggerType TriggerType;
    public Transform CameraTarget;
    public Vector3 Offset = new Vector3();
    [Header("Zoom")]
    public bool UseZoom;
    public float CameraZoom;

    protected CameraRoot m_cameraRoot;

    protected virtual void Start()
    {
        //使用cameraroot的tag寻找到这个脚本
        m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();

    }
    /// <summary>
    /// 进入碰撞体时，把摄像机看点设置到参考点
    /// </summary>
    private void OnTriggerStay2D(Collider2D collider)
    {
        if (TriggerType == CameraTriggerType.Trigger)
        {
            // Runs on every physics step a collider stays inside, so it keeps taking the target
            // back from other triggers.
            m_cameraRoot.SetTarget(CameraTarget, TriggerType, Vector3.zero);
        }
    }
    /// <summary>
    /// 退出碰撞体时，把摄像机看点设置到玩家身上
    /// </summary>
    private void OnTriggerExit2D(Collider2D collider)
    {
        // The exiting collider becomes the target, and CameraRoot still blends it with the
        // player's camera center in Trigger mode.
        if (TriggerType == CameraTriggerType.Trigger)
            m_cameraRoot.SetTarget(collider.transform, TriggerType, Offset);
    }

    public virtual void OnCollid(Player player)
    {
        if (TriggerType == CameraTriggerType.Trigger)
            m_cameraRoot.SetTarget(CameraTarget, TriggerType, Vector3.zero);

        if (TriggerType == CameraTriggerType.Player)
            m_cameraRoot.SetTarget(player.transform, TriggerType, Offset);

        // A null target makes CameraRoot.Update return early, which freezes the camera.
        if (TriggerType == CameraTriggerType.Fix)
            m_cameraRoot.SetTarget(null, TriggerType, Vector3.zero);

        if (UseZoom)
        {
            float zoom = CameraZoom;

            if (PlanetTools.IsIphoneX())
                zoom += 4;

            // Tweens from the current size to the zoom over 0.8 seconds, in unscaled time like the
            // camera movement.
            TweenCameraSize t = TweenCameraSize.AddTween(m_cameraRoot.mainCamera.gameObject, m_cameraRoot.mainCamera.orthographicSize, zoom, .8f);
            t.UnscaledTime = true;
        }
    }
}
