using System;
using UnityEngine;
using NatCamU.Core;
using NatCamU.Core.Utilities;

namespace NatCamU.Core {
    #region ---- Enumerations ----

    /// <summary>
    /// Flash mode
    /// </summary>
    [CoreDoc(45)]
    public enum FlashMode : byte {
        /// <summary>
        /// Automatic
        /// </summary>
        [CoreDoc(46)]
        Auto,
        /// <summary>
        /// On
        /// </summary>
        [CoreDoc(47)]
        On,
        /// <summary>
        /// Off
        /// </summary>
        [CoreDoc(48)]
        Off
    }

    /// <summary>
    /// Focus mode
    /// </summary>
    [CoreDoc(49)]
    [Flags]
    public enum FocusMode : byte {
        /// <summary>
        /// Focus distance shall be locked at the current distance
        /// </summary>
        [CoreDoc(50)]
        Off = 0,
        /// <summary>
        /// Focus distance shall be locked to the next suitable image focus point
        /// </summary>
        [CoreDoc(51)]
        TapToFocus = 1,
        /// <summary>
        /// Camera will continuously attempt to focus
        /// </summary>
        [CoreDoc(52)]
        AutoFocus = 2
    }
    /// <summary>
    /// Framerate preset
    /// </summary>
    [CoreDoc(55)]
    public enum FrameratePreset : byte {
        /// <summary>
        /// Default framerate (30 FPS)
        /// </summary>
        [CoreDoc(56)]
        Default = 30,
        /// <summary>
        /// Smooth video (60 FPS)
        /// </summary>            	
        [CoreDoc(57)]
        Smooth = 60,
        /// <summary>
        /// Slow motion video (120 FPS)
        /// </summary>            	
        [CoreDoc(58)]
        SlowMotion = 120,					
        /// <summary>
        /// Devices highest framerate
        /// </summary>              
        [CoreDoc(59)]
        HighestFramerate = 240,
        /// <summary>
        /// Devices lowest framerate
        /// </summary>            	
        [CoreDoc(60)]
        LowestFramerate = 15
    }

    /// <summary>
    /// Resolution preset
    /// </summary>
    [CoreDoc(61)]
    public enum ResolutionPreset : byte {
        /// <summary>
        /// 720p HD
        /// </summary>
        [CoreDoc(62)]
        HD,
        /// <summary>
        /// 1080p Full HD
        /// </summary>
        [CoreDoc(63)]
        FullHD,
        /// <summary>
        /// Highest resolution
        /// </summary>
        [CoreDoc(64)]
        Highest,
        /// <summary>
        /// Medium resolution
        /// </summary>
        [CoreDoc(65)]
        Medium,
        /// <summary>
        /// Lowest resolution
        /// </summary>
        [CoreDoc(66)]
        Lowest
    }

    /// <summary>
    /// Torch mode
    /// </summary>
    [CoreDoc(67)]
    public enum TorchMode : byte {
        /// <summary>
        /// Torch off
        /// </summary>
        [CoreDoc(68)]
        Off,
        /// <summary>
        /// Torch on
        /// </summary>    	
        [CoreDoc(69)]
        On
    }
    #endregion
    #region ---- Delegates ----

    /// <summary>
    /// Preview callback
    /// </summary>
    [CoreDoc(37)]
    public delegate void PreviewCallback();
    /// <summary>
    /// Photo callback
    /// </summary>
    [CoreDoc(38)]
    public delegate void PhotoCallback(Texture2D photo, Orientation orientation);
    #endregion
}
