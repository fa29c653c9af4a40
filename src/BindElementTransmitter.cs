/*
 * Carries one tag's left and right text boxes, moving lines and line anchors for
 * BindTag.AddBinderElement.
 */
using UnityEngine;

public struct BindElementTransmitter
{
    public RectTransform TextObjectLeft;
    public RectTransform TextObjectRight;
    public RectTransform LineDynamicLeft;
    public RectTransform LineDynamicRight;
    public RectTransform StaticLineLeft;
    public RectTransform StaticLineRight;

}
