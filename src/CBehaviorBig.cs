/*
 * Drives a large enemy that has three attacks, through the enemy's state updates. The constructor
 * reads speed from the given behavior node and reads radii, cooldown bounds, damage and range from
 * the enemy's own config node. It copies those values onto the enemy and tunes its steering
 * component. Each frame, initUpdate counts the enemy's three attack timers down, and the state
 * methods then move it from spawn to walk, from walk to chase while a target exists, and back to
 * walk once no attack clip plays. Chase picks an attack by distance band and timer, and otherwise
 * steers toward the target.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

/**
 * Comportamiento de enemigos grandes   
*/
public class CBehaviorBig : CBehavior {

	protected NavigationAgentComponent _hNavigationAgentComponent;	
	protected SteeringAgentComponent _hSteeringAgentComponent;	
	protected PathAgentComponent _hPathAgentComponent;	
	/// <summary>
	/// Gates each MoveToGameObject call in updateChase; the constructor sets it true, so the first
	/// chase frame already issues a request.
	/// </summary>
	protected bool _bNavRequestCompleted;

	private CEnemyGenericBig _hEnemy;
	private float _fMaxMoveSpeed;
	private float _fMaxMoveAceleration;
	private bool _bHasSpecialAttack;
	private float _fSpecialAttackChance;
	
	private int _iAnimationPlaying;
	/// <summary>
	/// Passed as the second argument of every MoveToGameObject call made while chasing.
	/// </summary>
	protected float _fReplanInterval = 0.5f;

	/// radio de ataque 1
	private float _fAttack1Radius;
	/// radio de ataque 2
	private float _fAttack2Radius;
	/// radio de ataque 3
	private float _fAttack3Radius;
	/// tiempo minimo entre ataque 2 y el siguiente
	private float _fTimeMinBetweenAttack2;
	/// tiempo maximo entre ataque 2 y el siguiente
	private float _fTimeMaxBetweenAttack2;
	/// tiempo minimo entre ataque 3 y el siguiente
	private float _fTimeMinBetweenAttack3;
	/// tiempo maximo entre ataque 3 y el siguiente
	private float _fTimeMaxBetweenAttack3;
	/// tiempo entre el siguiente ataque
	private float _fNextAttackTime;
	/// tiempo entre el siguiente ataque
	private float _fNextAttackTime2;
	/// tiempo entre el siguiente ataque
	private float _fNextAttackTime3;
	/// daño1
	private float _fDamageAttack2;
	/// daño2
	private float _fDamageAttack3;
	/// rango ataque
	private float _fRangeAttack2;

	/**
	 * Constructor 
	 */
	public CBehaviorBig(XmlNode behavior, CEnemyGenericBig hEnemyB) : base(hEnemyB){

		// A missing tag makes InnerText throw on a null node, and a bad number makes float.Parse
		// throw; either way control jumps to the catch. Fields assigned before the failure keep
		// their values and the rest stay at 0. For example, a missing attack1Radius leaves all
		// three radii at 0 and the steering speed unchanged.
		try {
			_hEnemy = hEnemyB;
			
			_bNavRequestCompleted = true;
			_hNavigationAgentComponent = _hEnemy.GetComponent<NavigationAgentComponent>();     
			_hSteeringAgentComponent = _hEnemy.GetComponent<SteeringAgentComponent>();
			_hPathAgentComponent = _hEnemy.GetComponent<PathAgentComponent>();		
			
			// specialAttackChance is optional; without the tag the flag stays false.
			if( behavior.SelectSingleNode("specialAttackChance") != null){
				_bHasSpecialAttack = true;
				_fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
			}
			
			_fMaxMoveSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			_fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
			
			// These tags are read from the enemy's strEnemyConfig.behaviorNode, not from the
			// behavior argument, so they must be present there.
			_fAttack1Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack1Radius" ).InnerText, CultureInfo.InvariantCulture );
			_fAttack2Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack2Radius" ).InnerText, CultureInfo.InvariantCulture );
			_fAttack3Radius = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("attack3Radius" ).InnerText, CultureInfo.InvariantCulture );
			_fTimeMinBetweenAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMinBetweenAttack2" ).InnerText, CultureInfo.InvariantCulture );
			_fTimeMaxBetweenAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMaxBetweenAttack2" ).InnerText, CultureInfo.InvariantCulture );
			_fTimeMinBetweenAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMinBetweenAttack3" ).InnerText, CultureInfo.InvariantCulture );
			_fTimeMaxBetweenAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("tMaxBetweenAttack3" ).InnerText, CultureInfo.InvariantCulture );
			_fDamageAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("damageAttack2" ).InnerText, CultureInfo.InvariantCulture );
			_fDamageAttack3 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("damageAttack3" ).InnerText, CultureInfo.InvariantCulture );
			_fRangeAttack2 = float.Parse(_hEnemy.strEnemyConfig.behaviorNode.SelectSingleNode("rangeDamageAttack2" ).InnerText, CultureInfo.InvariantCulture );

			// The first timer starts at the config's fBetweenAttackTime. The other two start at a
			// random value between their bounds, e.g. min 2 and max 5 give anything from 2 to 5
			// seconds.
			_fNextAttackTime = _hEnemy.strEnemyConfig.fBetweenAttackTime;
			_fNextAttackTime2 = Random.Range( _fTimeMinBetweenAttack2, _fTimeMaxBetweenAttack2 );
			_fNextAttackTime3 = Random.Range( _fTimeMinBetweenAttack3, _fTimeMaxBetweenAttack3 );
			
			// Mirrors the parsed values onto the enemy object, so they are also available on the
			// enemy itself.
			_hEnemy._fAttack1Radius = _fAttack1Radius;
			_hEnemy._fAttack2Radius = _fAttack2Radius;
			_hEnemy._fAttack3Radius = _fAttack3Radius;
			_hEnemy._fTimeMinBetweenAttack2 = _fTimeMinBetweenAttack2;
			_hEnemy._fTimeMaxBetweenAttack2 = _fTimeMaxBetweenAttack2;
			_hEnemy._fTimeMinBetweenAttack3 = _fTimeMinBetweenAttack3;
			_hEnemy._fTimeMaxBetweenAttack3 = _fTimeMaxBetweenAttack3;
			_hEnemy.fDamageAttack2 = _fDamageAttack2;
			_hEnemy.fDamageAttack3 = _fDamageAttack3;
			_hEnemy.fRangeAttack2 = _fRangeAttack2;

			// The cap gets a random offset so enemies of one type move at slightly different
			// speeds, e.g. maxMoveSpeed 3 gives a cap between 1.9 and 4.1.
			_hSteeringAgentComponent.m_maxSpeed = _fMaxMoveSpeed + Random.Range(-1.1f,1.1f) ;
			_hSteeringAgentComponent.m_accelerationRate = _fMaxMoveAceleration;
		 }
		 catch( System.Exception e){
			// "___" marks line breaks, which are swapped for newlines when the message is logged.
			string errorMsg = "ENEMY BEHAVIOR IA1 ERROR"+
			                  "___FAIL ENEMY: "+ _hEnemy.getType() +
				              "___" +
				              "___try something like that:" +
				              "___<behavior type=\"1\"> <!-- comportamiento de enemigo -->" +
				              "___<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->" +
				              "___<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad maxima alcanzable por el enemigo -->" +
				              "___<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->" +
				              "___</behavior>" +
				              "___";
 
			Debug.Log( errorMsg.Replace("___","\n") );
			Debug.Log( e.ToString() );
		 }	
	}
	
	/**
	 * Metodo que esta invocado en el update del enemigo 
	 */
	public override void initUpdate(){
		// The enemy's timers have no lower bound and keep going negative until something resets
		// them; updateChase treats any value at or below 0 as ready.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
		_hEnemy.fNextAttackTime2 -= Time.deltaTime;
		_hEnemy.fNextAttackTime3 -= Time.deltaTime;
	}
	
	/**
	 * Estado cuando nace el enemigo
	 */
	public override void updateBornToKill(){
		// Stays in the spawn state until the "Spawn" clip stops, then hands over to walk.
		if( !_hEnemy.animation.IsPlaying("Spawn") ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
	
	/**
	 * Estado para ver si pasa a modo de chase (persecucion) 
	 */
	public override void updateWalk(GameObject goTarget){
		// A target moves the enemy straight to chase; without one it idles in place.
		if( goTarget ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
		}else{
			// hacer lo mismo que se debe de hacer cuando no tiene target 
			if( _hEnemy.animation["Idle"] ){
				_hEnemy.animation["Idle"].wrapMode = WrapMode.Loop;
				// Idle plays faster for enemies whose randomized cap is higher, e.g. a cap of 3.5
				// over a base of 3 plays at about 1.17 times normal speed.
				_hEnemy.animation["Idle"].speed = _hSteeringAgentComponent.m_maxSpeed/_fMaxMoveSpeed;
				_hEnemy.playAnimation("Idle",1,0);
			}
		}
	}
	
	/**
	 * Estado para atacar o seguir al target 
	 */
	public override void updateChase(GameObject goTarget){
		if( goTarget ){
			float fDistanceToPlayer = Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position );
		
			// si la distancia a la que me he acercado es menor al ataque 1 
			if( fDistanceToPlayer <= _fAttack1Radius ) {
				if( _hEnemy.fNextAttackTime <= 0 ){
					_hEnemy.makeAttack1( goTarget );
				}
			}else{
		
	            // me acerco lo suficiente o ya me habia acercado y cumple es intervalo de tiemp disponible 
	            // y la distancia esta entre los limites  
				// attack 2
				if( _hEnemy.fNextAttackTime2 <= 0 && Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) <= _fAttack2Radius && Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) > _fAttack1Radius ){
					_hEnemy.makeAttack2( goTarget );
				// attack 3
				}else if( _hEnemy.fNextAttackTime3 <= 0 && Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) <= _fAttack3Radius && Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) > _fAttack1Radius ){
					_hEnemy.makeAttack3( goTarget );
				}
	
				// The request is renewed every frame outside attack1 range, even right after
				// attack 2 or 3 fires.
				if( _bNavRequestCompleted && _hNavigationAgentComponent.MoveToGameObject( goTarget , _fReplanInterval ) ){
					_bNavRequestCompleted = true;
				}

	            // me muevo
		        Vector3 vDir = goTarget.transform.position - _hEnemy.transform.position;     
				// Blends the current forward with the scaled offset to the target. For example,
				// forward (0,0,1), offset (4,0,0), fRotationSpeed 5 and deltaTime 0.02 give
				// (0.4,0,1), which normalizes to about (0.37,0,0.93).
				vDir = _hEnemy.transform.forward + vDir * (_hEnemy.fRotationSpeed*Time.deltaTime);
		        
				vDir.y = 0;
		        vDir.Normalize();

		        _hEnemy.vDir = vDir;
		        
		        if( Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) > _fAttack1Radius ){
					// Atan2 gives the velocity's angle in radians, and -57.29578 (minus 180/π)
					// turns it into degrees with Unity's clockwise yaw. The +90 aligns it with +z,
					// so velocity (0,0,1) yields 0° and velocity (1,0,0) yields 90°.
					_hEnemy.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hEnemy.rigidbody.velocity.z, _hEnemy.rigidbody.velocity.x) * -57.29578f + 90, 0);	
				}
			}

		}else{
			// Losing the target drops back to walk, which then idles.
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
	
	/**
	 * update del enemigo cuando esta atacando 1
	 */
	public override void updateAttack1(GameObject goTarget){
		// All three attack states share this test, so an attack state lasts until every attack
		// clip, not just its own, has stopped.
		if( !_hEnemy.animation.IsPlaying("Attack1") && !_hEnemy.animation.IsPlaying("Attack2") && !_hEnemy.animation.IsPlaying("Attack3") ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
	
	/**
	 * update del enemigo cuando esta atacando 2
	 */
	public override void updateAttack2(GameObject goTarget){
		if( !_hEnemy.animation.IsPlaying("Attack1") && !_hEnemy.animation.IsPlaying("Attack2") && !_hEnemy.animation.IsPlaying("Attack3") ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
	
	/**
	 * update del enemigo cuando esta atacando 3
	 */
	public override void updateAttack3(GameObject goTarget){
		if( !_hEnemy.animation.IsPlaying("Attack1") && !_hEnemy.animation.IsPlaying("Attack2") && !_hEnemy.animation.IsPlaying("Attack3") ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	/**
	 * Dejar de navegar
	 */
	public override void stopNavigation(){
		// Cancels the pending path request and stops steering, so the enemy halts.
		_hNavigationAgentComponent.CancelActiveRequest();		
		_hSteeringAgentComponent.StopSteering();	
	}
}
