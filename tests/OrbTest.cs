/*
 * Checks who picks up the key orb. A local tank overlapping the orb takes the key, while a
 * shielded tank or another peer's tank does not, and a TakeKey RPC from another peer records the
 * holder. Orb and Tank build bare objects: the orb has a renderer, a trigger collider and a
 * network view, and the tank is a tagged CharacterController. Each test sets WHOAMI and KEY before
 * stepping the host.
 */
using UnityEngine;
using Xunit;

public class OrbTest : GameTest
{
    private static GameObject Orb()
    {
        GameObject orb = new GameObject("orb");
        orb.AddComponent<Renderer>();
        orb.AddComponent<Collider>().isTrigger = true;
        orb.AddComponent<NetworkView>();
        orb.AddComponent<orb_playscript>();
        // At x=10 the orb is out of reach of a tank at the origin, and a tank moved to x=10
        // overlaps it.
        orb.transform.position = new Vector3(10f, 0f, 0f);
        return orb;
    }

    private static GameObject Tank(string tag, Vector3 at)
    {
        GameObject tank = new GameObject("tank");
        tank.tag = tag;
        tank.AddComponent<CharacterController>();
        tank.transform.position = at;
        return tank;
    }

    [Fact]
    public void ALocalTankTakesTheKeyAndTheOrbComesBackWhereTheHolderDied()
    {
        global.WHOAMI = "tank0";
        global.KEY = 4;
        GameObject orb = Orb();
        Assert.Equal("orbKey", orb.tag);
        GameObject tank = Tank("tank0", Vector3.zero);
        Host.Step();
        Assert.Equal(4, global.KEY);

        tank.transform.position = new Vector3(10f, 0f, 0f);
        Host.Step();
        // KEY becomes 0, the slot in WHOAMI tank0; the orb hides one frame later.
        Assert.Equal(0, global.KEY);
        Assert.True(global.LOCALPLAYERKEY);
        Host.Step();
        Assert.False(orb.GetComponent<Renderer>().enabled);

        // A DEADtank0 message returns KEY to 4 at once; the orb moves to that point and reappears
        // on the next step.
        new Tank_Playerscript().PrintText("DEADtank0", new Vector3(3f, 0f, 7f));
        Assert.Equal(4, global.KEY);
        Host.Step();
        Assert.Equal(new Vector3(3f, 0f, 7f), orb.transform.position);
        Assert.False(global.LOCALPLAYERKEY);
        Assert.True(orb.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void AShieldedTankOrAnotherPeersTankDoesNotTakeIt()
    {
        global.WHOAMI = "tank0";
        global.KEY = 4;
        global.SHIELD = true;
        Orb();
        Tank("tank0", new Vector3(10f, 0f, 0f));
        Host.Step();
        Assert.Equal(4, global.KEY);

        global.SHIELD = false;
        Tank("tank1", new Vector3(10f, 0f, 0f));
        Host.Step();
        Assert.Equal(4, global.KEY);
    }

    [Fact]
    public void AnotherPeerTakingTheKeyShowsWhoHasIt()
    {
        global.WHOAMI = "tank0";
        global.KEY = 4;
        GameObject orb = Orb();
        // A key taken by another peer records slot 2 without setting LOCALPLAYERKEY.
        orb.GetComponent<NetworkView>().Receive("TakeKey", new NetworkPlayer(), 2);
        Assert.Equal(2, global.KEY);
        Assert.False(global.LOCALPLAYERKEY);
        Assert.Equal(12, global.MESSAGE);
    }
}
