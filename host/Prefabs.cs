// Prefabs that more than one scene uses: the managers' weapons, blasts and shields, and the sound clips.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class Prefabs
    {
        // Bullet types that fly as pooled objects with a body; the others are drawn as plain bullets.
        static readonly CBullet.BULLET_TYPE[] s_BodyBullets =
        {
            CBullet.BULLET_TYPE.TYPE_BOMB, CBullet.BULLET_TYPE.TYPE_MEAT, CBullet.BULLET_TYPE.TYPE_ENERGY1,
            CBullet.BULLET_TYPE.TYPE_DYNAMITE, CBullet.BULLET_TYPE.TYPE_DYNAMITE2, CBullet.BULLET_TYPE.TYPE_SHOOT6, CBullet.BULLET_TYPE.TYPE_SHOOT9
        };

        public static GameObject Bullet(CBullet.BULLET_TYPE type)
        {
            // The asset is named after the enum value's name, so TYPE_MEAT gives
            // "Bullet_TYPE_MEAT"; the lambda receives the object to fill in.
            return Asset("Bullet_" + type, go =>
            {
                go.Add<CBullet>().type = type;
                // IndexOf returns -1 for a type that is not in the array, so the test is a plain
                // membership check over the seven listed types.
                if (System.Array.IndexOf(s_BodyBullets, type) >= 0)
                {
                    Rigidbody rb = go.Add<Rigidbody>();
                    // Only TYPE_MEAT falls under gravity; the other six listed types keep a
                    // gravity-free course.
                    rb.useGravity = type == CBullet.BULLET_TYPE.TYPE_MEAT;
                    // The collider is a trigger, so hits are reported as overlaps and the bullet
                    // does not push what it touches.
                    go.Add<SphereCollider>().isTrigger = true;
                    go.Add<MeshRenderer>();
                }
            });
        }

        // One weapon per bullet type from SHOOT0 to TREE: the default shot never runs out, the others last
        // for their duration and cost more to level up the stronger they are.
        public static GameObject Weapon(CBullet.BULLET_TYPE type)
        {
            return Asset("Weapon_" + type, go =>
            {
                CWeapon w = go.Add<CWeapon>();
                // The enum's integer value scales the weapon linearly: n = 3 gives clip
                // "weapon_3", iDamage 10 + 6 = 16 and priceBase 50 + 30 = 80.
                int n = (int)type;
                // Each weapon carries the bullet prefab of its own type, so the weapon and bullet
                // tables share one index.
                w.goBullet = Bullet(type);
                w.acWeapon = Clip("weapon_" + n);
                w.iDamage = 10 + 2 * n;
                w.damagePlusLevel = 2;
                w.priceBase = 50 + 10 * n;
                w.fBetweenShootTime = 0.25f;
                w.fBetweenSoundTime = 0.25f;
                w.fBetweenDamageTime = 0.5f;
                w.fCriticalChance = 0.1f;
                w.fCriticalDamageMin = 0.2f;
                w.fCriticalDamageMax = 0.5f;
                w.fRage = 12f;
                w.fDuration = type == CBullet.BULLET_TYPE.TYPE_SHOOT0 ? 0f : 20f;
                w.fBulletDuration = 1.5f;
                w.fBulletSpeed = 25f;
                w.fStatusEffectDuration = 3f;
            });
        }

        public static CWeaponManager WeaponManager(GameObject managers)
        {
            CWeaponManager wm = managers.Add<CWeaponManager>();
            wm.maxLevel = 10;
            // The array is sized by WEAPON_TYPE.MAX but filled from BULLET_TYPE values, so slot i
            // holds the weapon built from bullet type i; the two enums have to agree on these
            // first values.
            wm.goWeapons = new GameObject[(int)CWeapon.WEAPON_TYPE.MAX];
            for (int i = 0; i < wm.goWeapons.Length; i++) wm.goWeapons[i] = Weapon((CBullet.BULLET_TYPE)i);
            wm.goBlasts = new GameObject[(int)CBlast.BLAST_TYPE.TYPE_MAX];
            // Blasts and shields follow the same rule: the slot index equals the enum value, up to
            // but not including TYPE_MAX.
            for (int i = 0; i < wm.goBlasts.Length; i++) wm.goBlasts[i] = Blast((CBlast.BLAST_TYPE)i);
            wm.goShields = new GameObject[(int)CShield.SHIELD_TYPE.TYPE_MAX];
            for (int i = 0; i < wm.goShields.Length; i++) wm.goShields[i] = Shield((CShield.SHIELD_TYPE)i);
            return wm;
        }

        public static GameObject Blast(CBlast.BLAST_TYPE type)
        {
            return Asset("Blast_" + type, go =>
            {
                go.Add<CBlast>().type = type;
                go.Add<SphereCollider>().isTrigger = true;
                // A kinematic body gives the trigger the rigidbody Unity needs for trigger events,
                // while physics does not move the blast.
                go.Add<Rigidbody>().isKinematic = true;
                // The smoke is a child object, and with loop off its particle system plays through
                // once.
                Go("Smoke", go).Add<ParticleSystem>().loop = false;
            });
        }

        public static GameObject Shield(CShield.SHIELD_TYPE type)
        {
            return Asset("Shield_" + type, go =>
            {
                CShield s = go.Add<CShield>();
                s.type = type;
                // Duration grows by 5 for each step of the shield type: type 0 lasts 10, type 2
                // lasts 20.
                s.fDuration = 10f + 5f * (int)type;
                go.Add<SphereCollider>().isTrigger = true;
                go.Add<Rigidbody>().isKinematic = true;
                Go("Bubble", go).Add<MeshRenderer>();
                go.Add<CRotateShield>();
            });
        }

        public static CSoundManager SoundManager(GameObject managers)
        {
            CSoundManager sm = managers.Add<CSoundManager>();
            // The clips array is already sized by CSoundManager; slot i gets the clip named after
            // SOUND value i, so the clip order follows the enum order.
            for (int i = 0; i < sm.clips.Length; i++) sm.clips[i] = Clip(((CSoundManager.SOUND)i).ToString(), 1.5f);
            return sm;
        }
    }
}
