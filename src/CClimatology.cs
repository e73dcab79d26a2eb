/*
 * Drives a looping four-phase light cycle on the attached light and on the scene's ambient light.
 * Start copies the per-phase inspector values into arrays indexed by STATE. Each frame, Update
 * advances a timer; once the timer passes the next phase's duration, that phase becomes the last
 * one and the next phase moves on, wrapping from sunrise back to day. Colours are blended from the
 * last phase's entry to the next phase's entry by the fraction of the next phase's duration that
 * has passed.
 */
using UnityEngine;
public class CClimatology : MonoBehaviour
{
	public enum STATE
	{
		DAY_STATE = 0,
		SUNSET_STATE = 1,
		NIGHT_STATE = 2,
		SUNRISE_STATE = 3,
		MAX_STATE = 4
	}
	/// <summary>
	/// Phase being blended towards; its duration decides when the phase change happens.
	/// </summary>
	public CClimatology.STATE nextState;
	private CClimatology.STATE _lastState;
	private float _fCurrentTime;
	/// <summary>
	/// These arrays are indexed by the numeric STATE value, so their slots must follow the enum
	/// order 0 to 3.
	/// </summary>
	private int[] _viDurations;
	public int iDayDuration = 20;
	public int iSunsetDuration = 20;
	public int iNightDuration = 20;
	public int iSunriseDuration = 20;
	public Color lightColorDay;
	public Color lightColorSunset;
	public Color lightColorNight;
	public Color lightColorSunrise;
	private Color[] _vLightColors;
	public Color ambientColorDay;
	public Color ambientColorSunset;
	public Color ambientColorNight;
	public Color ambientColorSunrise;
	private Color[] _vAmbientColors;
	public float _fDayIntensity;
	public float _fSunsetIntensity;
	public float _fNightIntensity;
	public float _fSunriseIntensity;
	private float[] _vfIntensity;
	private float _fCurrentIntensity;
	private void Start()
	{
		this._vLightColors = new Color[4];
		this._vLightColors[0] = this.lightColorDay;
		this._vLightColors[1] = this.lightColorSunset;
		this._vLightColors[2] = this.lightColorNight;
		this._vLightColors[3] = this.lightColorSunrise;
		this._vAmbientColors = new Color[4];
		this._vAmbientColors[0] = this.ambientColorDay;
		this._vAmbientColors[1] = this.ambientColorSunset;
		this._vAmbientColors[2] = this.ambientColorNight;
		this._vAmbientColors[3] = this.ambientColorSunrise;
		this._viDurations = new int[4];
		this._viDurations[0] = this.iDayDuration;
		this._viDurations[1] = this.iSunsetDuration;
		this._viDurations[2] = this.iNightDuration;
		this._viDurations[3] = this.iSunriseDuration;
		this._vfIntensity = new float[4];
		this._vfIntensity[0] = this._fDayIntensity;
		this._vfIntensity[1] = this._fSunsetIntensity;
		this._vfIntensity[2] = this._fNightIntensity;
		this._vfIntensity[3] = this._fSunriseIntensity;
		// Starts from the phase before the inspector's nextState, e.g. SUNRISE_STATE (3) gives
		// NIGHT_STATE (2); nextState is then reset to SUNSET_STATE regardless.
		if (this.nextState > CClimatology.STATE.DAY_STATE)
		{
			this._lastState = this.nextState - 1;
		}
		else
		{
			this._lastState = CClimatology.STATE.DAY_STATE;
		}
		this.nextState = CClimatology.STATE.SUNSET_STATE;
		base.light.color = this._vLightColors[(int)this._lastState];
		RenderSettings.ambientLight = this._vAmbientColors[(int)this._lastState];
		this._fCurrentIntensity = this._fCurrentTime * this._vfIntensity[(int)this._lastState] / (float)this._viDurations[(int)this._lastState];
	}
	private void Update()
	{
		this._fCurrentTime += Time.deltaTime;
		// Compares against the duration of the phase being entered, not the one being left.
		if (this._fCurrentTime > (float)this._viDurations[(int)this.nextState])
		{
			this._lastState = this.nextState;
			this._fCurrentTime = 0f;
			// Wraps here because MAX_STATE is not a phase and would index past the four-slot
			// arrays.
			if (this.nextState == CClimatology.STATE.SUNRISE_STATE)
			{
				this.nextState = CClimatology.STATE.DAY_STATE;
			}
			else
			{
				this.nextState++;
			}
		}
		// Example: 5 s into a 20 s phase gives 0.25, a quarter of the way between the two colours;
		// durations must be positive for this to be finite.
		float fProgress = this._fCurrentTime / (float)this._viDurations[(int)this.nextState];
		switch (this._lastState)
		{
		case CClimatology.STATE.DAY_STATE:
			this._fCurrentIntensity += this._fSunsetIntensity * fProgress;
			break;
		}
		this._fCurrentIntensity = this._fCurrentTime * this._vfIntensity[(int)this._lastState] / (float)this._viDurations[(int)this._lastState];
		base.light.intensity = Mathf.Lerp(this._vfIntensity[(int)this._lastState], this._vfIntensity[(int)this.nextState], fProgress);
		base.light.color = Color.Lerp(this._vLightColors[(int)this._lastState], this._vLightColors[(int)this.nextState], fProgress);
		RenderSettings.ambientLight = Color.Lerp(this._vAmbientColors[(int)this._lastState], this._vAmbientColors[(int)this.nextState], fProgress);
	}
}
