/*
 * A reduced step record holding only step number, image name and icon text.
 */
using UnityEngine;

public struct TransmitterLite
{
    public int step;
    public string uiImageName;
    public string iconText;
}
