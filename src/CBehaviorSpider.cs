/*
 * Drives a spider enemy's per-frame AI: the constructor reads attack radius, speed, acceleration
 * and an optional special-attack chance from a behavior XML node and applies them to the steering
 * agent. The state callbacks then move the enemy from spawn to walk, from walk to chase when a
 * target exists, and back to walk after an attack animation ends. updateChase faces the target,
 * fires an attack once the cooldown that initUpdate counts down drops below zero within range, and
 * otherwise steers and requests navigation toward the target.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Globalization;

public class CBehaviorSpider : CBehavior
{
    protected NavigationAgentComponent _hNavigationAgentComponent;
    protected SteeringAgentComponent _hSteeringAgentComponent;
    protected PathAgentComponent _hPathAgentComponent;
    /// <summary>
    /// Passed to MoveToGameObject as the replan interval when chasing.
    /// </summary>
    protected float _fReplanInterval = 0.5f;
    protected bool _bNavRequestCompleted;
    private CEnemyGenericSpider _hEnemy;
    private float _fAttackRadius;
    private float _fMaxMoveSpeed;
    private float _fMaxMoveAceleration;
    private bool _bHasSpecialAttack;
    private float _fSpecialAttackChance;
    private int _iAnimationPlaying;
	
	/// <summary>
	/// If any required node is missing or fails to parse, the catch logs a sample config, and every
	/// field not yet assigned keeps its default value.
	/// </summary>
	public CBehaviorSpider(XmlNode behavior, CEnemyGenericSpider hEnemyC): base(hEnemyC)
	{
		try
		{
	        _hEnemy = hEnemyC;
			_bNavRequestCompleted = true;
			_hNavigationAgentComponent = _hEnemy.GetComponent< NavigationAgentComponent >();
	        _hSteeringAgentComponent = _hEnemy.GetComponent< SteeringAgentComponent >();
	        _hPathAgentComponent = _hEnemy.GetComponent< PathAgentComponent >();
	
	        if(behavior.SelectSingleNode("specialAttackChance") != null)
	        {
	        	_bHasSpecialAttack = true;
	        	_fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
	        }
	        _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
	        _fMaxMoveSpeed = float.Parse(behavior.SelectSingleNode("maxMoveSpeed").InnerText, CultureInfo.InvariantCulture);
	        _fMaxMoveAceleration = float.Parse(behavior.SelectSingleNode("maxMoveAceleration").InnerText, CultureInfo.InvariantCulture);
	        // Each spider gets a random speed offset. For example, a configured 3 may become 3.6,
	        // so spiders in a group move at slightly different speeds.
	        _hSteeringAgentComponent.m_maxSpeed = _fMaxMoveSpeed + UnityEngine.Random.Range(-1.1f, 1.1f);
			_hSteeringAgentComponent.m_accelerationRate = _fMaxMoveAceleration;
		}
		catch(Exception e)
		{
			// "___" markers are replaced by newlines below, so the sample XML prints as separate
			// lines.
			string s = "ENEMY BEHAVIOR IA1 ERROR___FAIL ENEMY: "+ _hEnemy.getType() +"______try something like that:___<behavior type=\"1\"> <!-- comportamiento de enemigo -->___<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->___<maxMoveSpeed>3</maxMoveSpeed> <!-- velocidad maxima alcanzable por el enemigo -->___<maxMoveAceleration>90</maxMoveAceleration> <!-- aceleracion maxima -->___</behavior>___";
			Debug.Log(s.Replace("___", "\n"));
			Debug.Log(e.ToString());
		}
	}
	public override void initUpdate()
	{
		// Attack cooldown, which updateChase compares against zero.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
	}
    public override void updateBornToKill()
	{
        if(!_hEnemy.animation.IsPlaying("Spawn"))
		{
	        _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
	        // Animation speed tracks the randomized move speed. For example, 3.6 / 3 makes the
	        // walk play at 1.2x.
	        _hEnemy.animation["Walk"].speed = _hSteeringAgentComponent.m_maxSpeed / _fMaxMoveSpeed;
	        _hEnemy.playAnimation("Walk", 0f);
	        _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}
    public override void updateWalk(GameObject goTarget)
	{
		if(goTarget)
		{
	        _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
		}
		else
		{
			Debug.Log("no hay target");
			if(_hEnemy.animation["Idle"] != null)
			{
		        _hEnemy.animation["Idle"].wrapMode = WrapMode.Loop;
		        _hEnemy.animation["Idle"].speed = _hSteeringAgentComponent.m_maxSpeed / _fMaxMoveSpeed;
		        _hEnemy.playAnimation("Idle", 0f);
			}
		}
	}
    public override void updateChase(GameObject goTarget)
	{
		if(goTarget)
		{
			_hEnemy.transform.LookAt(new Vector3(goTarget.transform.position.x, _hEnemy.transform.position.y,goTarget.transform.position.z));

			// Attacking needs both the cooldown to have expired and the target to be within
			// attackRadius.
			if(_hEnemy.fNextAttackTime < 0f && Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) <= _fAttackRadius)
			{				
				if(_bHasSpecialAttack && UnityEngine.Random.Range(0.0f, 1.0f) < _fSpecialAttackChance)
				{
					_hEnemy.specialAttack(goTarget);
					// Velocity is zeroed so the spider doesn't keep sliding while it attacks.
					_hEnemy.rigidbody.velocity = Vector3.zero;
				}
				else
				{
					_hEnemy.makeAttack(goTarget);
					_hEnemy.rigidbody.velocity = Vector3.zero;
				}
			}
			else
			{
				Vector3 vDir = goTarget.transform.position - _hEnemy.transform.position;
				// Blends the current facing with the raw offset, scaled by rotation speed and
				// frame time. For example, forward (0,0,1), a target 10 units along +x and a scale
				// of 0.05 give (0.5,0,1), which normalizes to about (0.447,0,0.894).
				vDir = (_hEnemy.transform.forward + vDir * (_hEnemy.fRotationSpeed * Time.deltaTime));
				vDir.y = 0.0f; 
			    vDir.Normalize();
				_hEnemy.vDir = vDir;
				if(Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) > _fAttackRadius) {
					// Outside attack range, the body yaw follows the heading of the rigidbody's XZ
					// velocity rather than the target direction.
					_hEnemy.transform.rotation = Quaternion.Euler(0, Mathf.Atan2(_hEnemy.rigidbody.velocity.z,_hEnemy.rigidbody.velocity.x)*-57.2957795f+90, 0);
				}
			}
			if(_bNavRequestCompleted && _hNavigationAgentComponent.MoveToGameObject(goTarget, _fReplanInterval))
			{
				_bNavRequestCompleted = true;
			}
		}
		else
		{
			_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			
		}
	}
    public override void updateAttack1(GameObject goTarget)
	{
        if(!_hEnemy.animation.IsPlaying("Attack1"))
		{
    	   	_hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
		// Velocity is held at zero for every frame of the attack.
		_hEnemy.rigidbody.velocity = Vector3.zero;
	}
    public override void updateAttack2(GameObject goTarget)
	{}
    public override void updateAttack3(GameObject goTarget)
	{}
	public override void stopNavigation()
	{
        _hNavigationAgentComponent.CancelActiveRequest();
        _hSteeringAgentComponent.StopSteering();	
	}
}
