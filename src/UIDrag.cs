/*
 * Splits drags by their first movement. A mostly horizontal start is forwarded to the nearest
 * parent ScrollRect for the whole gesture. Any other direction keeps the drag here and asks
 * ProcessManager to show the target named after the dragged object.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;
using UnityEngine.EventSystems;

public class UIDrag : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private ProcessManager m_ProcessManager { get { return ProcessManager.Instance; } }

    private ScrollRect mainScroll;
    private bool isDragChild = false;

    void Start()
    {
        mainScroll = UtilsSearch.FindInParents<ScrollRect>(gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 curNormal = eventData.delta;//获得当前鼠标位置与自由横向向量的夹角
        float angle = Vector2.Angle(curNormal, Vector2.right);
        // The angle is between 0 and 180, so below 20 or above 160 means within 20 degrees of
        // horizontal in either direction.
        if (angle < 20 || angle > 160)
        {
            isDragChild = false;
            mainScroll.OnBeginDrag(eventData);
        }
        else
        {          
            isDragChild = true;
            m_ProcessManager.ShowTargetInst(eventData.pointerDrag.name);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Only drags handed to the ScrollRect at the start are passed on, so that control always
        // receives a matching begin and end.
        if(!isDragChild)
            mainScroll.OnEndDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(!isDragChild)
            mainScroll.OnDrag(eventData);
    }
}
