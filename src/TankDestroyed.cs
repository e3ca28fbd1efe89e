/*
 * Destroys its game object timeOut seconds after Awake. If detachChildren is set, it first
 * detaches the child transforms so they are not destroyed along with it.
 */
using System;
using UnityEngine;

[Serializable]
public class TankDestroyed : MonoBehaviour
{
    public float timeOut;
    public bool detachChildren;

    public TankDestroyed()
    {
    }

    public virtual void Awake()
    {
        this.Invoke("DestroyNow", this.timeOut);
    }

    public virtual void DestroyNow()
    {
        if (this.detachChildren)
        {
            this.transform.DetachChildren();
        }
        UnityEngine.Object.DestroyObject(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
