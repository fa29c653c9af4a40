using Developer.CameraExtension;
using UnityEngine;

/// <summary>
/// 相机环绕（移动端）: while working, one finger moved on the screen turns GameCamera around alignTarget's
/// center and two fingers pinch its distance, both within alignTarget's ranges.
/// </summary>
public class AroundCameraMobile : MonoBehaviour
{
    private static AroundCameraMobile instance;

    public static AroundCameraMobile Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<AroundCameraMobile>();
            }
            return instance;
        }
    }

    /// <summary>
    /// 被控制的相机
    /// </summary>
    public Camera GameCamera;
    /// <summary>
    /// angles.x turns around the x axis (up and down, kept within angleRange), angles.y around the y axis.
    /// </summary>
    public AlignTarget alignTarget;
    public TouchSetting touchSetting;

    private bool working = true;

    private void Start()
    {
        ApplyTarget();
    }

    public void StartWorking()
    {
        working = true;
    }

    public void StopWorking()
    {
        working = false;
    }

    private void LateUpdate()
    {
        if (!working)
            return;

        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase != TouchPhase.Moved)
                return;
            alignTarget.angles.y += touch.deltaPosition.x * touchSetting.rotateSensitivity;
            alignTarget.angles.x = Mathf.Clamp(alignTarget.angles.x - touch.deltaPosition.y * touchSetting.rotateSensitivity,
                alignTarget.angleRange.min, alignTarget.angleRange.max);
        }
        else if (Input.touchCount == 2)
        {
            var first = Input.GetTouch(0);
            var second = Input.GetTouch(1);
            if (first.phase != TouchPhase.Moved && second.phase != TouchPhase.Moved)
                return;
            // Fingers moving apart bring the camera closer.
            float now = Vector2.Distance(first.position, second.position);
            float before = Vector2.Distance(first.position - first.deltaPosition, second.position - second.deltaPosition);
            alignTarget.distance = Mathf.Clamp(alignTarget.distance - (now - before) * touchSetting.scaleSensitivity,
                alignTarget.distanceRange.min, alignTarget.distanceRange.max);
        }
        else
        {
            return;
        }
        ApplyTarget();
    }

    private void ApplyTarget()
    {
        var rotation = Quaternion.Euler(alignTarget.angles.x, alignTarget.angles.y, 0);
        GameCamera.transform.rotation = rotation;
        GameCamera.transform.position = alignTarget.center.position - rotation * Vector3.forward * alignTarget.distance;
    }
}
