/*
 * Base for shot types: it starts disabled and exposes whether it has been used.
 */
using UnityEngine;

public class Shot : BehaviourBase
{
    public virtual void OnStart()
    {
        enabled = false;
    }
    protected bool used = false;
    public bool Used
    {
        get { return used; }
    }

}
