/*
 * Chases one target with a single attack radius and an optional special attack. The constructor
 * reads radius, speed and acceleration from the behavior node and applies them to the steering
 * component. Each frame initUpdate counts the enemy's attack timer down, then the state methods
 * move it from spawn to walk, from walk to chase while a target exists, and back to walk when the
 * attack clips end.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
/**
 * Comportamiento 1 de los enemigos 
 * 
 * asume que esta en un pathfinding totalmente rodeado de paredes 
 */
public class CBehaviorIA1 : CBehavior {
		
	protected NavigationAgentComponent _hNavigationAgentComponent;	
	protected SteeringAgentComponent _hSteeringAgentComponent;	
	protected PathAgentComponent _hPathAgentComponent;	
	protected bool _bNavRequestCompleted;	
	
	private CEnemyGeneric _hEnemy;
	private float _fAttackRadius;
	private float _fMaxMoveSpeed;
	private float _fMaxMoveAceleration;
	private bool _bHasSpecialAttack;
	private float _fSpecialAttackChance;
	
	private int _iAnimationPlaying;
	protected float _fReplanInterval = 0.5f;
	
	/**
	 * Constructor 
	 */
	public CBehaviorIA1(XmlNode behavior, CEnemyGeneric hEnemy) : base(hEnemy){
		// A missing tag or bad number lands in the catch, which logs an example node; fields
		// parsed before the failure keep their values and the rest stay at 0.
		try {
			 _hEnemy = hEnemy;

			_bNavRequestCompleted = true;
			_hNavigationAgentComponent = _hEnemy.GetComponent<NavigationAgentComponent>();     
			_hSteeringAgentComponent = _hEnemy.GetComponent<SteeringAgentComponent>();
			_hPathAgentComponent = _hEnemy.GetComponent<PathAgentComponent>();		

			if( behavior.SelectSingleNode("specialAttackChance") != null){
				_bHasSpecialAttack = true;
				_fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
			}
			
			_fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
			_fMaxMoveSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
			_fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
			// The speed cap is jittered by up to 1.1 either way, e.g. maxMoveSpeed 3 gives a cap
			// between 1.9 and 4.1.
			_hSteeringAgentComponent.m_maxSpeed = _fMaxMoveSpeed + Random.Range(-1.1f, 1.1f);
			_hSteeringAgentComponent.m_accelerationRate = _fMaxMoveAceleration;
		
		 }
		 catch( System.Exception e){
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
		// The timer keeps falling below 0 until something resets it.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
	}
	
	/**
	 * Estado cuando nace el enemigo
	 */
	public override void updateBornToKill(){
		if( !_hEnemy.animation.IsPlaying("Spawn") ){
			// Walk loops at the ratio of the jittered cap to the base speed, e.g. 2.4 over 3 plays
			// at 0.8 speed.
			_hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
			_hEnemy.animation["Walk"].speed = _hSteeringAgentComponent.m_maxSpeed/_fMaxMoveSpeed;
			_hEnemy.playAnimation("Walk",0);
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	/**
	 * Estado para ver si pasa a modo de chase (persecucion) 
	 */
	public override void updateWalk(GameObject goTarget){
		if( goTarget ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
		}else{
			// hacer lo mismo que se debe de hacer cuando no tiene target 
			Debug.Log ("no hay target");
			// Idle only plays when the enemy has an "Idle" clip; the log above runs on every
			// targetless frame.
			if( _hEnemy.animation["Idle"] ){
				_hEnemy.animation["Idle"].wrapMode = WrapMode.Loop;
				_hEnemy.animation["Idle"].speed = _hSteeringAgentComponent.m_maxSpeed/_fMaxMoveSpeed;
				_hEnemy.playAnimation("Idle",0);
			}	
		}
	}
	
	/**
	 * Estado para atacar o seguir al target 
	 */
	public override void updateChase(GameObject goTarget){	
		if( goTarget ){
			// The timer must be strictly below 0 here, and the target must be within attackRadius.
			if( _hEnemy.fNextAttackTime < 0 && Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) <= _fAttackRadius ){
				// Random.Range(0,1) falls below the chance in that share of attacks, e.g. 0.25
				// gives a special attack about one time in four.
				if( _bHasSpecialAttack && Random.Range(0.0f, 1.0f) < _fSpecialAttackChance ){
					_hEnemy.specialAttack(goTarget);
		            // Both attack paths zero the velocity and turn the enemy to face the target at
		            // its own height, so it does not tilt toward a higher or lower target.
		            _hEnemy.rigidbody.velocity = Vector3.zero;
		            _hEnemy.transform.LookAt( new Vector3( goTarget.transform.position.x , _hEnemy.transform.position.y , goTarget.transform.position.z) );
				}else{
					_hEnemy.makeAttack(goTarget);
		            _hEnemy.rigidbody.velocity = Vector3.zero;
		            _hEnemy.transform.LookAt( new Vector3( goTarget.transform.position.x , _hEnemy.transform.position.y , goTarget.transform.position.z) );
				}
			}else{
	        // me muevo
	        Vector3 vDir = goTarget.transform.position - _hEnemy.transform.position;     
			// Same blend as the big enemy's steering: forward plus the target offset scaled by
			// fRotationSpeed times deltaTime, flattened and normalized.
			vDir = _hEnemy.transform.forward + vDir * (_hEnemy.fRotationSpeed*Time.deltaTime);
	        
			vDir.y = 0;
	        vDir.Normalize();

	        _hEnemy.vDir = vDir;
	        
	        if( Vector3.Distance( goTarget.transform.position , _hEnemy.transform.position ) > _fAttackRadius ){
				// Faces the direction of travel: 0° for velocity along +z, 90° for velocity along
				// +x.
				_hEnemy.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hEnemy.rigidbody.velocity.z, _hEnemy.rigidbody.velocity.x) * -57.29578f + 90, 0);	
			}
			}

		// Runs after both branches, so a path request is issued even in a frame where the enemy
		// attacked.
		if( _bNavRequestCompleted && _hNavigationAgentComponent.MoveToGameObject( goTarget , _fReplanInterval ) ){
			_bNavRequestCompleted = true;
		}

		}else{
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
	
	/**
	 * update del enemigo cuando esta atacando 1
	 */
	public override void updateAttack1(GameObject goTarget){		
		// Returns to walk once neither Attack1 nor Attack2 plays, so a special attack that plays
		// Attack2 also holds this state.
		if( !_hEnemy.animation.IsPlaying("Attack1") && !_hEnemy.animation.IsPlaying("Attack2") ){
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	/**
	 * update del enemigo cuando esta atacando 2
	 */
	public override void updateAttack2(GameObject goTarget){		
		
	}
	
	/**
	 * update del enemigo cuando esta atacando 3
	 */
	public override void updateAttack3(GameObject goTarget){		
	
	}
	
	/**
	 * Metodo que para la pierde el target 
	 */
	public override void stopNavigation(){
		// Cancels the pending path request and stops steering, so the enemy halts when it loses
		// its target.
		_hNavigationAgentComponent.CancelActiveRequest();		
		_hSteeringAgentComponent.StopSteering();	
	}

}
