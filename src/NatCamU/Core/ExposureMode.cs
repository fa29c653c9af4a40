using UnityEngine;

namespace NatCamU.Core {
    using Utilities;

    /// <summary>
    /// Exposure mode
    /// </summary>
    [CoreDoc(39)]
    public enum ExposureMode : byte {
        /// <summary>
        /// Auto exposure (continuous or single-shot)
        /// </summary>
        [CoreDoc(40)]
        AutoExpose,
        /// <summary>
        /// Exposure locked at current exposure settings
        /// </summary>
        [CoreDoc(41)]
        Locked
    }
}
