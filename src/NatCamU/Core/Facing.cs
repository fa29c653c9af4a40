using UnityEngine;

namespace NatCamU.Core {
    using Utilities;

    /// <summary>
    /// Camera device facing direction
    /// </summary>
    [CoreDoc(42)]
    public enum Facing : byte {
        /// <summary>
        /// Camera is at the back of the device
        /// </summary>
        [CoreDoc(43)]
        Rear,
        /// <summary>
        /// Camera is at the front of the device
        /// </summary>
        [CoreDoc(44)]
        Front
    }
}
