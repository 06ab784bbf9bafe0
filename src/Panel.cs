/*
 * Base class for pooled panels. Awake makes sure a PanelTracker and a BoxCollider exist and then
 * calls the Init hook. After the BMRecycler base behavior runs, Reset enables both components and
 * Release disables them.
 */
using UnityEngine;
using Holoville.HOTween;

public class Panel : BMRecycler
{
    public PanelTracker PT { get; private set; }
    public BoxCollider BC { get; private set; }

    void Awake()
    {
        PT = GetComponent<PanelTracker>();
        if (PT == null)
            PT = gameObject.AddComponent<PanelTracker>();

        BC = GetComponent<BoxCollider>();
        if (BC == null)
        {
            BC = gameObject.AddComponent<BoxCollider>();
            // A newly added collider is moved to z 10 locally; an existing collider keeps its own
            // center.
            BC.center = new Vector3(0f, 0f, 10f);
        }

        // Init runs after PT and BC are set, so subclasses can use them there.
        Init();
    }

    protected virtual void Init()
    {
    }

    public override void Reset()
    {
        base.Reset();

        if (PT != null)
            PT.enabled = true;
        if (BC != null)
            BC.enabled = true;
    }

    public override void Release() 
    {
        base.Release();

        if (PT != null)
            PT.enabled = false;
        if (BC != null)
            BC.enabled = false;
    }

    public virtual void UpdatePanel(object _info)
    {
    }
}
