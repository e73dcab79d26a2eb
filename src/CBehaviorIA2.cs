/*
 * Drives one enemy through spawn, wander, taunt, chase and attack states, with its tuning read
 * from an XML behavior node in the constructor. initUpdate counts down shared timers, and each
 * state's update method acts and may switch state through _hEnemy.setState. Wandering sends the
 * navigation agent to random points inside a circle or rectangle around a zone center that is
 * fixed when spawning ends. The steering agent's speed and acceleration are swapped between walk
 * and chase values depending on the state. A chase ends either in an attack, whose animation must
 * finish before chasing resumes, or in a return to wandering once the target leaves the zone.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

public class CBehaviorIA2 : CBehavior
{
    //time
    float _fNextPointTimeInterval = 3.0f;

    /// <summary>
    /// Every required element is read with SelectSingleNode(...).InnerText, so a missing element
    /// throws at that read. The catch then logs a sample config, and every field after the failing
    /// read keeps its default of zero or false.
    /// </summary>
    public CBehaviorIA2(XmlNode behavior , CEnemyGeneric hEnemy) : base(hEnemy)
    {
        try
        {
            
            _hEnemy = hEnemy;

            _bNavRequestCompleted = true;
           
            _hNavigationAgentComponent = _hEnemy.GetComponent<NavigationAgentComponent> ();
            _hSteeringAgentComponent = _hEnemy.GetComponent<SteeringAgentComponent>();
            _hPathAgentComponent = _hEnemy.GetComponent<PathAgentComponent>();


            if (behavior.Attributes.GetNamedItem("debug") != null)
            {
                // Only the value 1 turns debug drawing on; a non-numeric value throws and ends up
                // in the catch below.
                _bDebug = Convert.ToInt16(behavior.Attributes.GetNamedItem("debug").Value) == 1;  
            } 

            if (behavior.Attributes.GetNamedItem("square") != null)
            {
                // The value 0 selects a circle, and any other number selects a rectangle. Only the
                // circle branch reads searchRadius; in rectangle mode the distance tests in
                // updateWalk and updateChase use the half diagonal, so the zone holds every
                // point newPointInsideSquare can give.
                bool bIsCircle = Convert.ToInt16(behavior.Attributes.GetNamedItem("square").Value) == 0;  
   
                if (bIsCircle == true)
                {
                    _bIsSquare = false;
                    _fSearchRadius = float.Parse(behavior.SelectSingleNode("searchRadius").InnerText, CultureInfo.InvariantCulture);
                    
                }
                else
                {
                    _bIsSquare = true;
                    // The rectangle's two side lengths, passed unchanged to newPointInsideSquare
                    // with the zone center.
                    _fBase = float.Parse(behavior.SelectSingleNode("base").InnerText, CultureInfo.InvariantCulture);
                    _fHeight = float.Parse(behavior.SelectSingleNode("height").InnerText, CultureInfo.InvariantCulture);
                    _fSearchRadius = Mathf.Sqrt(_fBase * _fBase + _fHeight * _fHeight) * 0.5f;
               
                }
            }
            else
            {
                // With no square attribute the zone is a circle, so searchRadius is required in
                // that case.
                _bIsSquare = false;
                _fSearchRadius = float.Parse(behavior.SelectSingleNode("searchRadius").InnerText, CultureInfo.InvariantCulture);
            }


            // The special attack is optional: without this element _bHasSpecialAttack stays false
            // and every attack is normal. The value is compared against a uniform draw in [0,1],
            // so 0.25 gives about one special attack in four.
            if (behavior.SelectSingleNode("specialAttackChance") != null)
            {
                _bHasSpecialAttack = true;
                _fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
            }

            // These five elements are required whatever the zone shape.
            _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
            _fMaxChaseSpeed = float.Parse(behavior.SelectSingleNode("maxChaseSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMaxChaseAceleration = float.Parse(behavior.SelectSingleNode("maxChaseAceleration").InnerText, CultureInfo.InvariantCulture);
            _fMaxWalkSpeed = float.Parse(behavior.SelectSingleNode("maxWalkSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMaxWalkAceleration = float.Parse(behavior.SelectSingleNode("maxWalkAceleration").InnerText, CultureInfo.InvariantCulture);

           
            // The agent starts with walk tuning; updateChase overwrites it and updateWalk puts it
            // back.
            _hSteeringAgentComponent.m_maxSpeed = _fMaxWalkSpeed;
            _hSteeringAgentComponent.m_accelerationRate = _fMaxWalkAceleration;
            _fNextPointTime = _fNextPointTimeInterval;


        }
        catch(Exception e)
        {
            // Each ___ becomes a newline when logged, so the sample prints as one XML line per
            // setting.
            string sResult = "ENEMY BEHAVIOR IA2 ERROR"
                + "___try something like that:"
                    + "___<behavior type=\"2\" square=\"0\" debug=\"1\"> <!-- comportamiento de enemigo -->" 
                        + "___<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->"
                        + "___<searchRadius>20</searchRadius> <!-- radio de busqueda del player -->"
                        + "___<maxWalkSpeed>3</maxWalkSpeed> <!-- velocidad maxima alcanzable por el enemigo al andar -->"
                        + "___<maxWalkAceleration>90</maxWalkAceleration> <!-- aceleracion maxima al andar -->"
                        + "___<maxChaseSpeed>10</maxChaseSpeed> <!-- velocidad maxima alcanzable por el enemigo al buscar -->"
                        + "___<maxChaseAceleration>90</maxChaseAceleration> <!-- aceleracion maxima al buscar -->"
                    + "___</behavior>";
            
            Debug.Log(sResult.Replace("___", "\n"));
            Debug.Log(e.ToString());
        }
    }

	public override void initUpdate()
	{
		// The attack cooldown is decremented by frame time here, and updateChase attacks only once
		// it drops below zero.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
        _fNextPointTime -= Time.deltaTime;
	}

    /// <summary>
    /// Nothing happens until the Spawn animation has stopped; from then on the enemy loops Walk,
    /// fixes its zone and enters the walk state.
    /// </summary>
    public override void updateBornToKill()
    {
		if (!_hEnemy.animation.IsPlaying ("Spawn"))
		{
            _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
			_hEnemy.playAnimation ("Walk");  
            // Scales walk speed by a random factor from 0.8 to 1.2, so a configured 3 becomes
            // something between 2.4 and 3.6. The field itself is scaled, so each pass through here
            // compounds the factor.
            _fMaxWalkSpeed = UnityEngine.Random.Range(0.8f,1.2f) * _fMaxWalkSpeed;
			_hEnemy.fCurrentMoveSpeed = _fMaxWalkSpeed;
            // The zone is centered wherever the enemy stands when spawning ends.
            _vZoneCenter = _hEnemy.transform.position;
            if(_bIsSquare)
            {
                _vPointToReach = newPointInsideSquare(_vZoneCenter, _fBase, _fHeight, _bDebug);
            }
            else
            {
                _vPointToReach = newPointInsideCircle(_vZoneCenter, _fSearchRadius, _bDebug);
            }

			_hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_WALK);
		}
    }

    /// <summary>
    /// The method does nothing while Idle is playing. Each call it checks whether the target is in
    /// the zone and replaces the destination after an arrival. It then turns toward the steering
    /// destination and either re-issues the move or marks an unreachable point as arrived. After an
    /// arrival it may start a taunt.
    /// </summary>
    public override void updateWalk(GameObject goTarget)
    {   
        if (!_hEnemy.animation.IsPlaying ("Idle"))
        {
            // Range is measured from the zone center, not from the enemy. The call returns right
            // after the state change, so the wander steps below do not run.
            if (goTarget && Vector3.Distance(goTarget.transform.position, _vZoneCenter) < _fSearchRadius)
            {
                stopNavigation();
                _hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_CHASE);
                return;
            }


            Vector3 targetDir;

            //nuevo punto aleatorio
            if(_bNavigationArrive == true)
            {
                if(_bIsSquare)
                {
                    _vPointToReach = newPointInsideSquare(_vZoneCenter, _fBase, _fHeight, _bDebug);
                }
                else
                {
                    _vPointToReach = newPointInsideCircle(_vZoneCenter, _fSearchRadius, _bDebug);
                }
                _bNavigationArrive = false;
                _bWaitOnIdle = true;
                stopNavigation();
            }


            targetDir = _vPointToReach;
            // Facing follows the steering agent's current destination. Slerp with t = deltaTime *
            // fRotationSpeed / 2 closes a fraction of the remaining angle each frame: with a speed
            // of 10 at 0.02 s it closes 10 percent.
            targetDir = _hSteeringAgentComponent.destinationPos;
            Quaternion quatDir = Quaternion.LookRotation(targetDir - _hEnemy.transform.position);
            _hEnemy.transform.rotation = Quaternion.Slerp(_hEnemy.transform.rotation, quatDir, Time.deltaTime * (_hEnemy.fRotationSpeed/2));

            //Debug
            if (_bDebug)
            {
                Debug.DrawLine(targetDir, _hEnemy.transform.position, Color.white, 0.1f);
            }
            // An unreachable point is treated as reached, so the next call draws a new one instead
            // of retrying it.
            if(_bNavigationCantReach == true)
            {
       
                _bNavigationArrive = true;
                _bNavigationCantReach = false;

            }
            else
            {
                // Walk tuning is reapplied on every call because chasing overwrites these same
                // steering fields. MoveToPosition is also called every frame with the replan
                // interval.
                _hSteeringAgentComponent.m_maxSpeed = _fMaxWalkSpeed;
                _hSteeringAgentComponent.m_accelerationRate = _fMaxWalkAceleration;
                _hNavigationAgentComponent.MoveToPosition(_vPointToReach, _fReplanInterval);
            }
            // This runs once per arrival because the flag is cleared at the end. Each taunt also
            // draws the point the enemy will head to afterward.
            if (_bWaitOnIdle == true)
            {
                // The draw lies between 0 and 1, so this taunt fires about 30 percent of the time.
                if(UnityEngine.Random.Range(1.0f,0f) > 0.7)
                {
                    _changeToLaugh();
                    //nuevo punto aleatorio
                    if(_bIsSquare)
                    {
                        _vPointToReach = newPointInsideSquare(_vZoneCenter, _fBase, _fHeight, _bDebug);
                    }
                    else
                    {
                        _vPointToReach = newPointInsideCircle(_vZoneCenter, _fSearchRadius, _bDebug);
                    }
                }
                // A body that is exactly at rest also taunts. Both branches can run in one call,
                // and when they do the second point drawn replaces the first.
                if(_hEnemy.rigidbody.velocity == Vector3.zero)
                {
                    _changeToLaugh();
                    //nuevo punto aleatorio
                    if(_bIsSquare)
                    {
                        _vPointToReach = newPointInsideSquare(_vZoneCenter, _fBase, _fHeight, _bDebug);
                    }
                    else
                    {
                        _vPointToReach = newPointInsideCircle(_vZoneCenter, _fSearchRadius, _bDebug);
                    }
                }
                _bWaitOnIdle = false;
            }
        }
    }

    /// <summary>
    /// Switches to the laugh state and cancels movement so that no move request stays active during
    /// the taunt.
    /// </summary>
    void _changeToLaugh()
    {
        _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_LAUGH);
        stopNavigation();
    }

    /// <summary>
    /// Holds the state until the Idle animation ends, then resumes looping Walk and returns to
    /// wandering.
    /// </summary>
    public override void updateIdle(GameObject goTarget)
    {
		if (!_hEnemy.animation.IsPlaying ("Idle"))
        {
            _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
 
            _hEnemy.playAnimation ("Walk");  
            _hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }

    public override void updateChase(GameObject goTarget)
    {

        // The target leaving the zone, again measured from the zone center, ends the chase. A
        // fresh wander point is drawn, and _bWaitOnIdle makes the first walk call run the taunt
        // check.
        if (!goTarget || Vector3.Distance(goTarget.transform.position, _vZoneCenter) >= _fSearchRadius)
        {
            _hEnemy.fCurrentMoveSpeed = _fMaxWalkSpeed;
            // When the enemy's bChangeZone flag is set, the zone moves to where the chase ended,
            // so wandering resumes there rather than back at the spawn point.
            if(_hEnemy.bChangeZone == true)
            {
                _vZoneCenter = _hEnemy.transform.position;
            }
            if(_bIsSquare)
            {
                _vPointToReach = newPointInsideSquare(_vZoneCenter, _fBase, _fHeight, _bDebug);
            }
            else
            {
                _vPointToReach = newPointInsideCircle(_vZoneCenter, _fSearchRadius, _bDebug);
            }
            _bNavigationArrive = false;
            _bWaitOnIdle = true;
            stopNavigation();
            _hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_WALK);
        }
        else if (_hEnemy.fNextAttackTime < 0 && Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) < _fAttackRadius) // atacar
		{
			// For example, a chance of 0.3 picks the special attack on about 30 percent of
			// attacks. In both branches the enemy faces the target at its own height, so it turns
			// only around the vertical axis.
			if(_bHasSpecialAttack && UnityEngine.Random.Range(0f, 1f) < _fSpecialAttackChance)
			{
				_hEnemy.specialAttack(goTarget);
				_hEnemy.transform.LookAt(new Vector3(goTarget.transform.position.x, _hEnemy.transform.position.y, goTarget.transform.position.z));
			}
			else
			{
				_hEnemy.makeAttack(goTarget);
				_hEnemy.transform.LookAt(new Vector3(goTarget.transform.position.x, _hEnemy.transform.position.y, goTarget.transform.position.z));
			}
        }
        else
        {
            // Blends the current forward with the offset to the target. For example, forward
            // (0,0,1), a target 10 units along +x, rotation speed 5 and 0.02 s give (1,0,1), which
            // normalizes to about (0.707,0,0.707).
            Vector3 targetDir = goTarget.transform.position - _hEnemy.transform.position;
            targetDir = _hEnemy.transform.forward + targetDir* (_hEnemy.fRotationSpeed * Time.deltaTime);
            targetDir.y = 0;
            targetDir.Normalize();
            _hEnemy.vDir = targetDir;
            // Within 2 units rotation is left alone. Farther out, yaw comes from the velocity:
            // Atan2 times -57.29578 turns radians into degrees, and the +90 maps travel along +z
            // to 0 degrees and travel along +x to 90 degrees.
            if(Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) >= 2f)
            {
                _hEnemy.transform.rotation = Quaternion.Euler(0, 
                                                              Mathf.Atan2(_hEnemy.rigidbody.velocity.z, _hEnemy.rigidbody.velocity.x) * -57.29578f + 90, 
                                                              0);
            }
            

            // Chase tuning replaces walk tuning, and MoveToGameObject keeps tracking the target as
            // it moves.
            _hSteeringAgentComponent.m_maxSpeed = _fMaxChaseSpeed;
            _hSteeringAgentComponent.m_accelerationRate = _fMaxChaseAceleration;
            _hNavigationAgentComponent.MoveToGameObject(goTarget, _fReplanInterval);
        }
    }

    /// <summary>
    /// Stays in the attack state until none of the three attack animations is playing, then goes
    /// back to chasing. Another attack waits for the cooldown to drop below zero again.
    /// </summary>
    public override void updateAttack1(GameObject goTarget)
    {
		if (!_hEnemy.animation.IsPlaying ("Attack1") && !_hEnemy.animation.IsPlaying ("Attack2") && !_hEnemy.animation.IsPlaying("Attack3"))
        {
            _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
            _hEnemy.playAnimation ("Walk");   
            _hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_CHASE);
        }
    }

    public override void updateAttack2(GameObject goTarget)
	{

    }

    public override void updateAttack3(GameObject goTarget)
	{

    }

    /// <summary>
    /// Cancels the pending navigation request and halts steering. It is called before entering
    /// chase, before a taunt and whenever a new wander point is drawn.
    /// </summary>
    public override void stopNavigation ()
    {
        _hNavigationAgentComponent.CancelActiveRequest ();
        _hSteeringAgentComponent.StopSteering();
    }

    /// <summary>
    /// These accessors return zero for whichever zone values the chosen shape did not load.
    /// </summary>
    public float getSearchRadius(){
        return _fSearchRadius;
    }
    
    public float getAttackRadius(){
        return _fAttackRadius;
    }
    
    public Vector3 getZoneCenter(){
        return _vZoneCenter;
    }
    
    public bool isDebugging(){
        return _bDebug;
    }

    protected NavigationAgentComponent _hNavigationAgentComponent;
    protected SteeringAgentComponent _hSteeringAgentComponent;
	protected PathAgentComponent _hPathAgentComponent;

	protected bool _bNavRequestCompleted;
	
    /// <summary>
    /// Passed as the replan interval to every navigation request.
    /// </summary>
    protected float _fReplanInterval = 0.5f;

    private float _fAttackRadius;
    private float _fMaxChaseSpeed;
    private float _fMaxChaseAceleration;//metros por segundo al cuadrado
    private float _fMaxWalkSpeed;
    private float _fMaxWalkAceleration;//metros por segundo al cuadrado

    private bool _bIsSquare;
    private float _fSearchRadius;  
    private float _fBase;
    private float _fHeight;

    /// <summary>
    /// Set when spawning ends and moved only when a chase ends with bChangeZone set; all zone
    /// points and range checks use it.
    /// </summary>
    private Vector3 _vZoneCenter;
    private Vector3 _vPointToReach;

    private float _fNextPointTime;

    private bool _bHasSpecialAttack;
	private float _fSpecialAttackChance;

	private CEnemyGeneric _hEnemy;
}
