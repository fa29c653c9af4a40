/*
 * Serializable value types holding camera control settings: mouse and touch sensitivities, a
 * min/max range, a rectangular move area around a Transform, and an orbit target that pairs angles
 * and distance with their ranges. Each constructor only copies its arguments, so no values are
 * checked, for example min against max.
 */
using System;
using UnityEngine;

namespace Developer.CameraExtension
{
    [Serializable]
    public struct MouseSettings
    {
        /// <summary>
        /// mouse button identifier
        /// </summary>
        public int mouseButtonID;
        /// <summary>
        /// drag pixel movement corresponds to rotation on x/y axies.
        /// 拖拽像素的X,Y轴运动对应的旋转角度 （越大移动越慢）
        /// </summary>
        public float pointerSensitivity;
        /// <summary>
        /// mouse wheel corresponds to object distance.
        /// 滑轮操作对应 变换的灵敏度 （越大移动越快）
        /// </summary>
        public float wheelSensitivity;

        public MouseSettings(int mouseButtonID, float pointerSensitivity, float wheelSensitivity)
        {
            this.mouseButtonID = mouseButtonID;
            this.pointerSensitivity = pointerSensitivity;
            this.wheelSensitivity = wheelSensitivity;
        }

    }

    [Serializable]
    public struct Range
    {
        /// <summary>
        /// Nothing enforces min &lt;= max; Range(10, 2) is stored as given.
        /// </summary>
        public float min;
        public float max;

        public Range(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [Serializable]
    public struct PlaneArea
    {
        // move area
        public Transform center;
        /// <summary>
        /// Extents of the move area around center; zero or negative values are kept as given.
        /// </summary>
        public float width;
        public float length;

        public PlaneArea(Transform center,float width,float length)
        {
            this.center = center;
            this.width = width;
            this.length = length;
        }
    }

    [Serializable]
    public struct AlignTarget
    {
        public Transform center;    // 相机旋转/变换 的Transform
        public Vector2 angles;      // 相机的旋转角度
        public float distance;      // 相机的变换距离
        /// <summary>
        /// angleRange and distanceRange sit beside angles and distance but are not applied to them
        /// here, so an AlignTarget can hold a distance outside distanceRange.
        /// </summary>
        public Range angleRange;    // 相机的旋转范围
        public Range distanceRange; // 相机的变换范围

        public AlignTarget(Transform center,Vector2 angles,float distance, Range angleRange, Range distanceRange)
        {
            this.center = center;
            this.angles = angles;
            this.distance = distance;
            this.angleRange = angleRange;
            this.distanceRange = distanceRange;
        }
    }
}

/// <summary>
/// Declared outside the Developer.CameraExtension namespace, unlike the other settings structs, so
/// it is used without that namespace import.
/// </summary>
[Serializable]
public struct TouchSetting
{
    /// <summary>
    /// 水平旋转相机灵敏度
    /// </summary>
    public float rotateSensitivity;
    /// <summary>
    /// 缩放相机灵的敏度
    /// </summary>
    public float scaleSensitivity;
    /// <summary>
    /// 控制相机移动的灵敏度
    /// </summary>
    public float moveSensitivity;

    public TouchSetting(float rotateSensi, float scaleSensi,float moveSensi)
    {
        rotateSensitivity = rotateSensi;
        scaleSensitivity = scaleSensi;
        moveSensitivity = moveSensi;
    }
}
