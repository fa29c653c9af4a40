using System;
using UnityEngine;

namespace NatCamU.Core {
    using Utilities;

    /// <summary>
    /// Device orientation
    /// </summary>
    [ExtDoc(123)]
    [Flags]
    public enum Orientation : byte {
        /// <summary>
        /// No rotation for UI
        /// </summary>
        [ExtDoc(124)]
        Rotation_0 = 0,
        /// <summary>
        /// 90 degree CW rotation for UI
        /// </summary>
        [ExtDoc(125)]
        Rotation_90 = 1,
        /// <summary>
        /// 180 degree CW rotation for UI
        /// </summary>
        [ExtDoc(126)]
        Rotation_180 = 2,
        /// <summary>
        /// 270 degree CW rotation for UI
        /// </summary>
        [ExtDoc(127)]
        Rotation_270 = 3,
        /// <summary>
        /// Mirror along vertical axis
        /// </summary>
        [ExtDoc(193)]
        Mirror = 8
    }
}
