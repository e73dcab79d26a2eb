// Weapon indexes into the profile's weapon levels; the fire weapon is the flamethrower, SHOOT12.
public class Resource
{
	public enum weapon
	{
		FIRE_SPIKE = (int)CBullet.BULLET_TYPE.TYPE_SHOOT12
	}
}
