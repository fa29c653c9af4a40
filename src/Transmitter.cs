/*
 * Bundles one step number with its info, model, image and icon strings.
 */
using UnityEngine;

public struct Transmitter
{
    public int step;
    public string info;
    public string modelName;
    public string uiImageName;
    public string iconText;
}
