/*
 * Flashes lightning at random intervals by swapping the scene's lightmap and brightening a sky
 * material, with an optional thunder sound. Update runs a two-state machine on one Counter. In
 * Waiting it holds until NextLightningTime passes. In Lightning it flickers on every other frame
 * until NextLightningDuration passes, then restores the lightmap and sky. SetNextLightning rolls
 * both times anew for each strike.
 */
using UnityEngine;

public class Lightning : MonoBehaviour 
{	
	// Inspector
	// ---------
	public float MinFrequency = 8;
	public float MaxFrequency = 12;
	public float MinLightningDuration = 0.5f;
	public float MaxLightningDuration = 1f;
	public float MinIntensity = 1.5f;
	public float MaxIntensity = 2f;
	public Texture2D LightningLightmap;
	public GameObject SkyMesh;
	public AudioClip LightningSound;




	// Private fields
	// --------------
	enum State
	{
		Waiting,
		Lightning
	}

	LightmapData[] NormalLightmapData;
	LightmapData[] LightningLightmapData;	
	AudioSource LightningSoundSource;
	int CurrentLightmap;
	float Counter;
	float NextLightningTime;
	float NextLightningDuration;
	int Render = 0;
	#region variables privadas
	private CProfile			_hProfile;
	#endregion
	State CurrentState;


	// Awake
	void Awake()
	{
		#region inicializacion de componentes
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile> ();
		#endregion
	}
	
	// Start
	void Start () 
	{
		// Init lightmap data
		if (LightningLightmap != null)
		{
			NormalLightmapData = new LightmapData[1];
			LightningLightmapData = new LightmapData[1];
			
			NormalLightmapData[0] = new LightmapData();
			LightningLightmapData[0] = new LightmapData();
			
			// Requires at least one baked lightmap. Only index 0 is kept, and the lightning set
			// holds a single entry with only lightmapFar assigned.
			NormalLightmapData[0] = LightmapSettings.lightmaps[0];
			LightningLightmapData[0].lightmapFar = LightningLightmap;
		}
		
		// Init sound source
		if (LightningSound != null)
		{
			LightningSoundSource = gameObject.AddComponent<AudioSource>();
		}
		
		// Set first lightning
		SetNextLightning ();
		CurrentState = State.Waiting;
	}
	
	// Update
	void Update()
	{
		// Add time
		Counter += Time.deltaTime;
		
		switch (CurrentState)
		{
		case State.Waiting:
			if (Counter >= NextLightningTime)
			{
				// Play sound
				if (LightningSound != null)
				{
					LightningSoundSource.clip = LightningSound;
					// The volume is read from the profile at each strike, so a changed setting
					// takes effect on the next one.
					LightningSoundSource.volume = _hProfile.getSoundVol();
					LightningSoundSource.Play();		
				}
				
				// Reset counter and change state
				Counter = 0;
				CurrentState = State.Lightning;
			}
			break;
		case State.Lightning:
			// Render flips 0, 1, 0, 1 from frame to frame, so the swaps below run every second
			// frame; at 60 fps the lightmap toggles 30 times a second.
			Render ^= 1;
			
			// Do not activate it for each OnPostRender that will be called
			if(Render == 1)
			{
				// Change lightmap 
				if (LightningLightmap != null)
				{
					if (CurrentLightmap == 1)
					{
						LightmapSettings.lightmaps = NormalLightmapData;
						CurrentLightmap = 0;
					}
					else
					{
						LightmapSettings.lightmaps = LightningLightmapData;
						CurrentLightmap = 1;
					}
				}
				
				// Change sky intensity
				if (SkyMesh != null)
				{
					SkyMesh.renderer.material.SetFloat("_Intensity", Random.Range(MinIntensity, MaxIntensity));
				}
				
				// End?
				if (Counter >= NextLightningDuration)
				{
					// Restore sky intensity
					if (SkyMesh != null)
					{
						// 1 is the resting intensity the sky returns to after every strike.
						SkyMesh.renderer.material.SetFloat("_Intensity", 1);
					}
					
					// Restore lightmap
					if (LightningLightmap != null && CurrentLightmap == 1)
					{
						LightmapSettings.lightmaps = NormalLightmapData;
						CurrentLightmap = 0;
					}
					
					// Reset counter and setup new lightning
					Counter = 0;
					// This end check runs only on Render 1 frames, so a flash can last one frame
					// past NextLightningDuration before new times are rolled.
					SetNextLightning();
					CurrentState = State.Waiting;
				}
			}
			break;
		}
	}
	
	// Setup next ligthning
	void SetNextLightning()
	{
		// By default this gives 8 to 12 seconds of waiting and 0.5 to 1 second of flashing.
		NextLightningTime = Random.Range(MinFrequency, MaxFrequency);
		NextLightningDuration = Random.Range(MinLightningDuration, MaxLightningDuration);
	}
}
