/*
 * Builds the behavior object for an enemy. The overload is chosen by the compile-time type of the
 * enemy argument: generic enemies get an IA1, IA2 or IA3 behavior by type, while big and spider
 * enemies get their own class and ignore the type.
 */
using UnityEngine;
using System.Xml;

public class CBehaviorFactory{
	
	/// <summary>
	/// MAX follows the last real entry, so its value equals the count of entries before it, 4 here
	/// and 3 in RESPAWN_TYPE.
	/// </summary>
	public enum TYPE {
	    IA1 = 0,
		IA2,
		IA3,
		BIG,
		MAX,
		TYPE_BOMBING = IA1, TYPE_PARABOLIC = BIG
	}
	
	public enum RESPAWN_TYPE {
	    INZONE = 0,
		AROUND_PLAYER,
		CHANGE_ZONE,
		MAX
	}
	
	/**
	 * constructor
	 */
	public CBehaviorFactory(){
	}
	
	/**
	 * Metodo que crea comportamientos en funcion del tipo
	 */
	public static CBehavior createBehavior( CEnemyGeneric hEnemy , CBehaviorFactory.TYPE type , XmlNode behavior ){
		switch( type ){
			// The default sits on the IA1 case, so BIG, MAX or any unlisted value passed with a
			// generic enemy yields an IA1 behavior.
			default:
			case CBehaviorFactory.TYPE.IA1:
				return new CBehaviorIA1( behavior , hEnemy);
			case CBehaviorFactory.TYPE.IA2:
				return new CBehaviorIA2( behavior , hEnemy );
			case CBehaviorFactory.TYPE.IA3:
				return new CBehaviorIA3( behavior , hEnemy );
		}
	}

	/**
	 * Metodo que crea comportamientos en funcion del tipo para enemyBig
	 */
	public static CBehavior createBehavior( CEnemyGenericBig hEnemy , CBehaviorFactory.TYPE type , XmlNode behavior ){
		return new CBehaviorBig( behavior , hEnemy ); 
	}

	/**
	 * Metodo que crea comportamientos en funcion del tipo para enemySpider
	 */
	public static CBehavior createBehavior( CEnemyGenericSpider hEnemy , CBehaviorFactory.TYPE type , XmlNode behavior ){
		return new CBehaviorSpider( behavior , hEnemy ); 
	}
}
