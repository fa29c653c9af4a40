/*
 * Abstract base for step controllers. The constructor copies step, info, model name, UI image name
 * and icon text from a Transmitter, and the properties expose them read-only. Subclasses decide
 * whether the part can be dragged, what a release does and how drags are tracked. SyncModel binds
 * the scene transform whose name matches modelName.
 */
using UnityEngine;

public abstract class ControllerBase
{
    protected Transform thisTarget;
    protected int step;
    protected string info;
    protected string modelName;
    protected string uiImageName;
    protected string iconName;

    public ControllerBase(Transmitter tm)
    {
        step = tm.step;
        info = tm.info;
        modelName = tm.modelName;
        uiImageName = tm.uiImageName;
        // iconName is filled from the Transmitter's iconText field.
        iconName = tm.iconText;
    }

    public int Step
    {
        get { return step; }
    }

    public string Info
    {
        get { return info; }
    }

    public string ModelName
    {
        get { return modelName; }
    }

    public string UiImageName
    {
        get { return uiImageName; }
    }

    public string IconName
    {
        get { return iconName; }
    }

    public abstract void ControllEnd();

    public abstract bool CanControlled();

    public abstract Transform GetTarget();

    public virtual void SyncModel(string name, Transform tr)
    {
        if (string.Equals(name, modelName))
        {
            thisTarget = tr;
        }
    }

    public virtual void OnDrag(Vector2 pos)
    {
    }
}
