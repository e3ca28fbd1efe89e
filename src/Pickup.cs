/*
 * Networked pickup that plays its spawn sound, starts at zero scale, then each frame falls until
 * its height reaches 2.5 and grows until its x scale reaches 1.2. Unless doesNotExpire is set, it
 * destroys itself after lifeTime (45) seconds and removes its buffered RPCs. The flag is
 * synchronized through the network view.
 */
using System;
using UnityEngine;

[Serializable]
public class Pickup : MonoBehaviour
{
    private float lifeTime;
    private int speed;
    public AudioClip spawnSound;
    public bool doesNotExpire;

    public Pickup()
    {
        this.lifeTime = 45f;
        this.speed = -3;
    }

    public virtual void Awake()
    {
        this.audio.PlayOneShot(this.spawnSound);
        this.networkView.group = 1;
        if (!this.doesNotExpire)
        {
            this.Invoke("DestroyObject", this.lifeTime);
        }
        // Starting from zero scale lets Update grow the pickup in.
        base.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    public virtual void DestroyObject()
    {
        UnityEngine.Object.Destroy(this.gameObject);
        Network.RemoveRPCs(this.networkView.viewID);
    }

    public virtual void Main()
    {
    }

    public virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        if (stream.isWriting)
        {
            bool sentValue = this.doesNotExpire;
            stream.Serialize(ref sentValue);
        }
        else
        {
            bool receivedValue = default(bool);
            stream.Serialize(ref receivedValue);
            this.doesNotExpire = receivedValue;
        }
    }

    public virtual void Update()
    {
        if (this.doesNotExpire)
        {
            // CancelInvoke with no arguments cancels every pending Invoke on this component,
            // including the DestroyObject timer.
            this.CancelInvoke();
        }
        // speed is -3, so the pickup moves down 3 units per second while y is above 2.5.
        if (!(this.transform.position.y <= 2.5f))
        {
            Vector3 position = this.transform.position;
            position.y = this.transform.position.y + (Time.deltaTime * this.speed);
            this.transform.position = position;
        }
        if (this.transform.localScale.x >= 1.2f) return;
        // Subtracting deltaTime*speed with speed -3 adds 3 units per second to each axis, so from
        // zero it passes 1.2 after about 0.4 seconds.
        this.transform.localScale = this.transform.localScale - new Vector3((Time.deltaTime * this.speed), (Time.deltaTime * this.speed), (Time.deltaTime * this.speed));
    }
}
