/*
 * Plain data record for one crystal, pooled by CItemManager and advanced only when something calls
 * update each frame. It holds a state, a position that GROUP1 crystals orbit around a parent
 * point, and the animation timer and alpha used for drawing. The static bPause stops all updates.
 */
using UnityEngine;

public class Crystal {

	public enum TYPE
	{
		ONLY = 0,
		GROUP1 = 1,
		GROUP2 = 2,
		GROUP3 = 3,
		MAX
	}

	public enum STATE
	{
		NULL = 0,
		BORN,
		ROTATING_SEQ1,
		ROTATING_SEQ2,
		ROTATING_SEQ3,
		PICKUP,
		RELEASE
	}

	static float ROTATION_SPEED = 20.0f;
	public static bool bPause = false;

	TYPE type;
	STATE state;
	float time;
	Vector3 initialPosition;
	Vector3 position;
	Vector3 parentPosition;
	bool isPlayingSound;
	float timeSound;

	private float _fRotationTime;
	float alpha;
	private float groupRadius;
	private float groupRotation;
	private float groupRotationSpeed;

	public Crystal(){	}

	public void reset()
	{
		this.type = TYPE.MAX;
		this.state = STATE.NULL;
		// A random start time staggers the animation of crystals created together.
		_fRotationTime = Randomizer.getRandom(0, 7);
		this.alpha = 0.0f;
	}

	public Vector3 getPosition()
	{
		return position;
	}

	public void setPosition(Vector3 pos)
	{
		initialPosition = pos;
		position = pos;
	}

	public void setParentPosition(Vector3 _parentPosition)
	{
		parentPosition = _parentPosition;
	}

	public Vector3 getAbsolutePosition()
	{
		// Parent x and z count at one tenth and y in full: position (1,0,2) with parent (10,5,20)
		// gives (2,5,4).
		return new Vector3(this.position.x + this.parentPosition.x * 0.1f, this.position.y + this.parentPosition.y, this.position.z + this.parentPosition.z * 0.1f);
	}

	public TYPE getType()
	{
		return this.type;
	}

	public void setType(TYPE _type)
	{
		this.type = _type;
	}

	public STATE getState()
	{
		return this.state;
	}

	public void setState(STATE state)
	{
		this.state = state;
	}

	public bool isFree()
	{
		return this.state == STATE.NULL;
	}

	/// <summary>
	/// Square test on the XZ plane with y ignored: a point 1.4 away on both x and z collides, while
	/// one 1.5 away on either axis does not.
	/// </summary>
	public bool checkCollision(Vector3 pos2)
	{
		Vector3 pos1 = this.position;
		if(Mathf.Abs(pos1.x - pos2.x) < 1.5f && Mathf.Abs(pos1.z - pos2.z) < 1.5f)
		{
			return true;
		}

		return false;
	}

	public bool isPickable()
	{
		return this.state == STATE.BORN;
	}

	public void pickUp()
	{
		this.state = STATE.PICKUP;
		this._fRotationTime = 0.0f;
	}

	public void rotateAroundParent(float angle)
	{
		//Rotate around the parent position according to the angle
		position = Quaternion.Euler(0.0f, angle, 0.0f)*(position - parentPosition)+parentPosition;
	}

	public void update ()
	{
		if(bPause)
			return;

		if(this.type == TYPE.GROUP1)
		{
			// Orbits at 20 degrees per second about the parent, in every state including PICKUP.
			rotateAroundParent(Time.deltaTime * ROTATION_SPEED);
		}

		if(this.state == STATE.PICKUP)
		{
			// The pickup timer climbs 32 per second from the 0 set by pickUp, so release comes
			// after 0.5 s.
			this._fRotationTime += 2.0f*16.0f*Time.deltaTime;
			if(this._fRotationTime>= 0.5f*32){
				setState(STATE.RELEASE);
			}
		} else {
			// Alpha rises 0.75 per second and caps at 0.75 after 1 s, while the timer loops from 0
			// to 16 once per second.
			this.alpha += 0.5f * 1.5f * Time.deltaTime;
			if(this.alpha > 0.75f)
			{
				this.alpha = 0.75f;
			}

			this._fRotationTime += 1.0f*16.0f*Time.deltaTime;

			if(this._fRotationTime>= 1.0f*16){
				this._fRotationTime = 0f;
			}
		}
	}

	public float getAnimationTime()
	{
		return _fRotationTime;
	}
	
	public float getAlpha()
	{
		return this.alpha;
	}

	public bool IsPlayingSound()
	{
		return isPlayingSound;
	}

	public void setPlayingSound(bool value)
	{
		isPlayingSound = value;
	}

	public float getTimeSound()
	{
		return timeSound;
	}
	
	public void setTimeSound(float value)
	{
		timeSound = value;
	}
}
