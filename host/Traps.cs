// The traps and teleports of the story levels: a bear trap, a jaw, a spike and a mud pit, and a pair of
// teleports, each a trigger box with the clips its script plays. Their art is blank.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Traps
    {
        static GameObject Trap(string name, Vector3 at, float size)
        {
            GameObject go = Go(name).At(at.x, at.y, at.z);
            BoxCollider c = go.Add<BoxCollider>();
            c.isTrigger = true;
            c.center = new Vector3(0f, 1f, 0f);
            c.size = new Vector3(size, 2f, size);
            go.Add<MeshRenderer>();
            return go;
        }

        public static void Build()
        {
            GameObject bear = Trap("TrapBear", new Vector3(8f, 0f, -5f), 2f);
            bear.Anim("Standby", 1f, "Open", 0.5f, "Attack", 0.5f);
            CTrapBear b = bear.Add<CTrapBear>();
            b.iDamage = 20;

            GameObject jaw = Trap("TrapJaw", new Vector3(-8f, 0f, -5f), 2f);
            jaw.Anim("Standby", 1f, "Close", 0.6f);
            CTrapJaw j = jaw.Add<CTrapJaw>();
            j.iDamage = 15;
            j.fBetweenDamageTime = 1f;

            GameObject spike = Trap("TrapSpike", new Vector3(0f, 0f, -14f), 2f);
            spike.Anim("Standby", 1f, "Attack", 1f);
            CTrapSpike s = spike.Add<CTrapSpike>();
            s.type = CTrapSpike.TYPE.NORMAL_TYPE;
            s.iDamage = 10;
            s.fBetweenAttackTime = 2f;
            s.fBetweenDamageTime = 0.5f;

            GameObject mud = Trap("TrapMud", new Vector3(0f, 0f, 6f), 6f);
            mud.Anim("Standby", 2f);
            mud.Add<CTrapMud>();

            CTeleport a = Trap("TeleportA", new Vector3(-20f, 0f, -20f), 2f).Add<CTeleport>();
            CTeleport z = Trap("TeleportB", new Vector3(20f, 0f, 20f), 2f).Add<CTeleport>();
            a.gameObject.Add<ParticleSystem>();
            z.gameObject.Add<ParticleSystem>();
            a.hGoal = z;
            z.hGoal = a;
        }
    }
}
