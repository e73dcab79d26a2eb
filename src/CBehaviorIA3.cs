/*
 * Runs the same spawn, wander, taunt and attack cycle as a configurable enemy, but chases by
 * flanking instead of heading straight for the target. Outside _fRadiusToDirectAttack it steers
 * toward a point offset to one side of the target. The size of that offset and the side are drawn
 * once in the constructor and stay fixed for the enemy's life. Within that radius it goes straight
 * at the target, and it keeps moving while it attacks. During a taunt the rigidbody's mass is
 * raised, and updateIdle lowers it again when the Idle animation ends.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

public class CBehaviorIA3 : CBehavior
{

    public CBehaviorIA3(XmlNode behavior , CEnemyGeneric hEnemy) : base(hEnemy)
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
                _bDebug = Convert.ToInt16(behavior.Attributes.GetNamedItem("debug").Value) == 1;  
            } 
            // Debug drawing needs both the enemy's own flag and debug="1" on the behavior node.
            _bDebug = _hEnemy.bDebug && _bDebug;


            if (behavior.Attributes.GetNamedItem("square") != null)
            {
                bool bIsCircle = Convert.ToInt16(behavior.Attributes.GetNamedItem("square").Value) == 0;  
   
                if (bIsCircle == true)
                {
                    _bIsSquare = false;
                    _fSearchRadius = float.Parse(behavior.SelectSingleNode("searchRadius").InnerText, CultureInfo.InvariantCulture);
                    
                }
                else
                {
                    _bIsSquare = true;
                    _fBase = float.Parse(behavior.SelectSingleNode("base").InnerText, CultureInfo.InvariantCulture);
                    _fHeight = float.Parse(behavior.SelectSingleNode("height").InnerText, CultureInfo.InvariantCulture);
                    _fSearchRadius = Mathf.Sqrt(_fBase * _fBase + _fHeight * _fHeight) * 0.5f;
               
                }
            }
            else
            {
                _bIsSquare = false;
                _fSearchRadius = float.Parse(behavior.SelectSingleNode("searchRadius").InnerText, CultureInfo.InvariantCulture);
            }

            if (behavior.SelectSingleNode("specialAttackChance") != null)
            {
                _bHasSpecialAttack = true;
                _fSpecialAttackChance = float.Parse(behavior.SelectSingleNode("specialAttackChance").InnerText, CultureInfo.InvariantCulture);
            }

            // Outside this distance from the target the enemy flanks; inside it, the enemy heads
            // straight for the target.
            _fRadiusToDirectAttack = float.Parse(behavior.SelectSingleNode("radiusToDirectAttack").InnerText, CultureInfo.InvariantCulture);
            float fMinDeviation = float.Parse(behavior.SelectSingleNode("minDeviation").InnerText, CultureInfo.InvariantCulture);
            // The offset is drawn once between minDeviation and radiusToDirectAttack, so the
            // sample values 12 and 15 give an offset between 12 and 15. A minDeviation larger than
            // the radius just swaps the bounds.
            _fDeviation = UnityEngine.Random.Range(fMinDeviation, _fRadiusToDirectAttack);
            // The flank side is picked once, 0 or 1 with roughly even odds, and passed to
            // newPointToDirectAttack on every chase call.
            _iSelectedPoint = UnityEngine.Random.value > 0.5f ? 0 : 1;

            _fAttackRadius = float.Parse(behavior.SelectSingleNode("attackRadius").InnerText, CultureInfo.InvariantCulture);
            _fMaxChaseSpeed = float.Parse(behavior.SelectSingleNode("maxChaseSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMaxChaseAceleration = float.Parse(behavior.SelectSingleNode("maxChaseAceleration").InnerText, CultureInfo.InvariantCulture);
            _fMaxWalkSpeed = float.Parse(behavior.SelectSingleNode("maxWalkSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMaxWalkAceleration = float.Parse(behavior.SelectSingleNode("maxWalkAceleration").InnerText, CultureInfo.InvariantCulture);

           
            _hSteeringAgentComponent.m_maxSpeed = _fMaxWalkSpeed;
            _hSteeringAgentComponent.m_accelerationRate = _fMaxWalkAceleration;


        }
        catch(Exception e)
        {
            // The sample omits the optional specialAttackChance and the square attribute, so it
            // describes a circular zone with normal attacks only.
            string sResult = "ENEMY BEHAVIOR IA3 ERROR"
                + "___try something like that:"
                    + "___<behavior type=\"3\" debug=\"1\"> <!-- comportamiento del enemigo -->" 
                        + "___<attackRadius>5</attackRadius> <!-- radio de ataque del enemigo -->"
                        + "___<maxWalkSpeed>3</maxWalkSpeed> <!-- velocidad maxima alcanzable por el enemigo al andar -->"
                        + "___<maxWalkAceleration>90</maxWalkAceleration> <!-- aceleracion maxima al andar -->"
                        + "___<maxChaseSpeed>6</maxChaseSpeed> <!-- velocidad maxima alcanzable por el enemigo al buscar -->"
                        + "___<maxChaseAceleration>40</maxChaseAceleration> <!-- aceleracion maxima al buscar -->"
                        + "___<searchRadius>20</searchRadius> <!-- radio de busqueda del player -->"
                        + "___<radiusToDirectAttack>15</radiusToDirectAttack> <!-- radio de ataque directo del player -->"
                        + "___<minDeviation>12</minDeviation> <!-- desviacion del player cuando persigue al enemigo -->"
                    + "___</behavior>";
            
            Debug.Log(sResult.Replace("___", "\n"));
            Debug.Log(e.ToString());
        }
    }

	public override void initUpdate()
	{
		// Only the attack cooldown is counted down here; this behavior keeps no point timer.
		_hEnemy.fNextAttackTime -= Time.deltaTime;
	}

    public override void updateBornToKill()
    {
		if (!_hEnemy.animation.IsPlaying ("Spawn"))
		{
            _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
			_hEnemy.playAnimation ("Walk");  

			// Walk speed is used exactly as configured, with no random scaling.
			_hEnemy.fCurrentMoveSpeed = _fMaxWalkSpeed;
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

    public override void updateWalk(GameObject goTarget)
    {
		// The wander logic matches the other behavior: enter chase when the target is inside the
		// zone, and draw a new point on arrival or when the point is unreachable. After each
		// arrival there is a roughly 30 percent taunt chance, plus a taunt when the body is at
		// rest.
		if (!_hEnemy.animation.IsPlaying ("Idle"))
        {
            // Entering chase ends this call, so the rest of the wander logic does not run.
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
            targetDir = _hSteeringAgentComponent.destinationPos;
            // Facing follows the steering destination, turning a fraction deltaTime *
            // fRotationSpeed / 2 of the remaining angle each frame.
            Quaternion quatDir = Quaternion.LookRotation(targetDir - _hEnemy.transform.position);
            _hEnemy.transform.rotation = Quaternion.Slerp(_hEnemy.transform.rotation, quatDir, Time.deltaTime * (_hEnemy.fRotationSpeed/2));

            //Debug
            if (_bDebug)
            {
                Debug.DrawLine(targetDir, _hEnemy.transform.position, Color.white, 0.1f);
            }
            if(_bNavigationCantReach == true)
            {
                _bNavigationArrive = true;
                _bNavigationCantReach = false;
            }
            else
            {
                _hSteeringAgentComponent.m_maxSpeed = _fMaxWalkSpeed;
                _hSteeringAgentComponent.m_accelerationRate = _fMaxWalkAceleration;
                _hNavigationAgentComponent.MoveToPosition(_vPointToReach, _fReplanInterval);
            }
            if (_bWaitOnIdle == true)
            {
                // The draw lies between 0 and 1, so this passes about 30 percent of the time.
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
                // Both taunt branches can run in one call, and the second point drawn replaces the
                // first.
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

    void _changeToLaugh()
    {
        // The mass of 100 makes collisions move the enemy far less during the taunt; updateIdle
        // restores it to 1.
        _hEnemy.rigidbody.mass = 100;//uugg, otro timo
        _hEnemy.setState(CEnemyManager.ENEMY_STATE.ST_LAUGH);
        stopNavigation();
    }

    public override void updateIdle(GameObject goTarget)
    {
        if (!_hEnemy.animation.IsPlaying ("Idle"))
        {
            // Restores the normal mass of 1 before walking resumes.
            _hEnemy.rigidbody.mass = 1;//Uuuggg! otro timo
            _hEnemy.animation["Walk"].wrapMode = WrapMode.Loop;
            _hEnemy.playAnimation ("Walk");   
            _hEnemy.setState (CEnemyManager.ENEMY_STATE.ST_WALK);

        }
    }

    public override void updateChase(GameObject goTarget)
    {
        // The target leaving the zone, measured from the zone center, sends the enemy back to
        // wandering, with the zone moved to its current spot when bChangeZone is set.
        if (!goTarget || Vector3.Distance(goTarget.transform.position, _vZoneCenter) >= _fSearchRadius)
        {
			_hEnemy.fCurrentMoveSpeed = _fMaxWalkSpeed;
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
        else // actualizar destino
        {
            // An attack does not end this call, so the enemy keeps navigating in the same frame.
            // Unlike the other behavior, it does not snap to face the target here.
            if (_hEnemy.fNextAttackTime < 0 && Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) < _fAttackRadius) // atacar
            {
                if(_bHasSpecialAttack && UnityEngine.Random.Range(0f, 1f) < _fSpecialAttackChance)
                {
                    _hEnemy.specialAttack(goTarget);
                }
                else
                {
                    _hEnemy.makeAttack(goTarget);
                }
            }
            

            //algoritmo para tomar la desviacion hacia el player
            _vPointToReach = goTarget.transform.position;
            // For example, with a radius of 15, a target 10 units away is approached directly,
            // while one 20 units away is approached through a flank point.
            if(Vector3.Distance(goTarget.transform.position, _hEnemy.transform.position) < _fRadiusToDirectAttack)
            {

                _vPointToReach = goTarget.transform.position;
            }
            else
            {
                // The flank point is computed from the current aim (the target's position), the
                // enemy's and target's positions, the fixed offset and the fixed side.
                _vPointToReach = newPointToDirectAttack(_vPointToReach, _hEnemy.transform.position, goTarget.transform.position, _fDeviation, _iSelectedPoint, _bDebug);
            }

            // If the last request could not be reached, this call aims at the target itself, and
            // the flag is cleared.
            if(_bNavigationCantReach == true)
            {
                _vPointToReach = goTarget.transform.position;
                _bNavigationCantReach = false;
            }

            Vector3 targetDir;
            targetDir = _vPointToReach;
            // Facing follows the steering agent's destination rather than the point just computed.
            targetDir = _hSteeringAgentComponent.destinationPos;
            Quaternion quatDir = Quaternion.LookRotation(targetDir - _hEnemy.transform.position);
            _hEnemy.transform.rotation = Quaternion.Slerp(_hEnemy.transform.rotation, quatDir, Time.deltaTime * (_hEnemy.fRotationSpeed/2));


            

            // Chase tuning is applied, and the destination is re-sent every call, so the flank
            // point follows the target as it moves.
            _hSteeringAgentComponent.m_maxSpeed = _fMaxChaseSpeed;
            _hSteeringAgentComponent.m_accelerationRate = _fMaxChaseAceleration;
            _hNavigationAgentComponent.MoveToPosition(_vPointToReach, _fReplanInterval);
        }

    }

    public override void updateAttack1(GameObject goTarget)
    {
		// Only Attack1 and Attack2 are checked before the enemy returns to chasing.
		if (!_hEnemy.animation.IsPlaying ("Attack1") && !_hEnemy.animation.IsPlaying ("Attack2"))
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

    public override void stopNavigation ()
    {
        _hNavigationAgentComponent.CancelActiveRequest ();
        _hSteeringAgentComponent.StopSteering();
    }
    
    public float getSearchRadius(){
        return _fSearchRadius;
    }
    
    public Vector3 getZoneCenter(){
        return _vZoneCenter;
    }
    
    public float getRadiusToDirectAttack(){
        return _fRadiusToDirectAttack;
    }
    
    public float getAttackRadius(){
        return _fAttackRadius;
    }

    /// <summary>
    /// Returns the flank offset drawn in the constructor, which stays fixed for this enemy.
    /// </summary>
    public float getDeviation(){
        return _fDeviation;
    }

    protected NavigationAgentComponent _hNavigationAgentComponent;
    protected SteeringAgentComponent _hSteeringAgentComponent;
	protected PathAgentComponent _hPathAgentComponent;

	protected bool _bNavRequestCompleted;

    protected float _fReplanInterval = 0.5f;

    private float _fAttackRadius;
    private float _fRadiusToDirectAttack;
    private float _fMaxChaseSpeed;
    private float _fMaxChaseAceleration;//metros por segundo al cuadrado
    private float _fMaxWalkSpeed;
    private float _fMaxWalkAceleration;//metros por segundo al cuadrado
    /// <summary>
    /// The flank offset, drawn once from the range minDeviation to _fRadiusToDirectAttack.
    /// </summary>
    private float _fDeviation;

    private bool _bIsSquare;
    private float _fSearchRadius;
    private float _fBase;
    private float _fHeight;

    private Vector3 _vZoneCenter;
    private Vector3 _vPointToReach;
    
    private bool _bEnemyPoint;
    private bool _bLastEnemyPoint;
    /// <summary>
    /// The flank side index (0 or 1) that is passed to newPointToDirectAttack.
    /// </summary>
    private int _iSelectedPoint;

    private bool _bHasSpecialAttack;
	private float _fSpecialAttackChance;

	private CEnemyGeneric _hEnemy;
}
