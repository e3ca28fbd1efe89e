/*
 * Spawns random networked pickups in single-player levels past global.LEVELSTART. Update spawns
 * one when the global kill count exceeds a threshold, at least spawnDelay (7) seconds have passed
 * since the last spawn, and global.KEY equals 4. Each spawn raises the threshold by
 * global.KILLCOUNTBONUS. SpawnAPickup picks one of seven prefabs and places it within one unit of
 * global.BONUSSPAWNPOS on x and z, seven units up.
 */
using System;
using UnityEngine;

[Serializable]
public class SinglePlayerPickups : MonoBehaviour
{
    public Transform rapidFirePrefab;
    public Transform shieldPickupPrefab;
    public Transform minePickupPrefab;
    public Transform bouncerpickup;
    public Transform turboPrefab;
    public Transform grenadePrefab;
    public Transform plasmaPickupPrefab;
    private int countBonus;
    private float spawnDelay;
    private float spawnDelayTimer;

    public SinglePlayerPickups()
    {
        this.spawnDelay = 7f;
    }

    public virtual void Awake()
    {
        // A disabled component gets no Update calls, so no pickups spawn outside single player or
        // at level indices up to LEVELSTART.
        if (!global.SINGLEPLAYER || (Application.loadedLevel < global.LEVELSTART + 1))
        {
            this.enabled = false;
        }
        this.countBonus = global.KILLCOUNTBONUS;
        this.spawnDelayTimer = Time.time;
    }

    public virtual void Main()
    {
    }

    public virtual void SpawnAPickup()
    {
        Vector3 positionpickup = default(Vector3);
        positionpickup.x = UnityEngine.Random.Range(-1f, 1f);
        positionpickup.y = 7;
        positionpickup.z = UnityEngine.Random.Range(-1f, 1f);
        // The integer overload of Random.Range excludes the maximum, so index runs from 1 to 7,
        // one value per prefab.
        int index = UnityEngine.Random.Range(1, 8);
        // With tank type 2 a roll of 1, or with type 4 a roll of 7, becomes 0, which matches no
        // case, so nothing spawns this time.
        if ((global.TANKTYPE == 2 && index == 1) || (global.TANKTYPE == 4 && index == 7))
        {
            index = 0;
        }
        switch (index)
        {
            case 2:
                Network.Instantiate(this.shieldPickupPrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 3:
                Network.Instantiate(this.minePickupPrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 1:
                Network.Instantiate(this.rapidFirePrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 4:
                Network.Instantiate(this.bouncerpickup, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 5:
                Network.Instantiate(this.turboPrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 6:
                Network.Instantiate(this.grenadePrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
            case 7:
                Network.Instantiate(this.plasmaPickupPrefab, global.BONUSSPAWNPOS + positionpickup, this.transform.rotation, 0);
                break;
        }
    }

    public virtual void Update()
    {
        if ((global.KILLCOUNT > this.countBonus) && 
            ((this.spawnDelay + this.spawnDelayTimer) < Time.time) && 
            (global.KEY == 4))
        {
            this.spawnDelayTimer = Time.time;
            // Example: with KILLCOUNTBONUS 5 and KILLCOUNT 12, the next spawn needs more than 17
            // kills.
            this.countBonus = global.KILLCOUNT + global.KILLCOUNTBONUS;
            this.SpawnAPickup();
        }
    }
}
