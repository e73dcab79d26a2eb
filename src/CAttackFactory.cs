/*
 * Builds the attack object for an enemy, with the overload picked at compile time by the enemy's
 * static class. Only TYPE_FATZOMBIE gets CAttackFatZombie with its XML behavior; any other plain
 * enemy gets a base CAttack, which receives no behavior. Big and spider enemies always get
 * CAttackBig or CAttackSpider, whatever the type value.
 */
using UnityEngine;
using System.Xml;

public class CAttackFactory {

	public CAttackFactory () {}

	public static CAttack createAttack(CEnemyGeneric hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior = null)
	{
		switch (type) {
		case CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE:
			return new CAttackFatZombie(hEnemy, behavior);
		}
		return new CAttack (hEnemy);
	}

	public static CAttack createAttack(CEnemyGenericBig hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior = null)
	{
	
		switch (type) {
			case CEnemyManager.ENEMY_TYPE.TYPE_GRAVEKEEPER:
			case CEnemyManager.ENEMY_TYPE.TYPE_BIGTROLL:
			case CEnemyManager.ENEMY_TYPE.TYPE_ARMOR:
				return new CAttackBig(hEnemy, behavior);
			default: 
				return new CAttackBig(hEnemy, behavior);
		}
	}

	public static CAttack createAttack(CEnemyGenericSpider hEnemy, CEnemyManager.ENEMY_TYPE type, XmlNode behavior = null)
	{
		switch (type) {
		case CEnemyManager.ENEMY_TYPE.TYPE_SPIDER:
			return new CAttackSpider(hEnemy, behavior);
		}
		return new CAttackSpider(hEnemy, behavior);
	}
}
