using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CHistoryLevelManager : CLevelManager
{
	// Timepo que dura la intro a nivel de juego
	public const float TIME_INTRO = 5.0f;
	
	// Jugadores
	protected CHero _hHero;
	
	protected bool _bScoreComplete = false;
	protected bool _bEnemyComplete = false;
	
	private CProfile _hProfile;

	
	private bool bEnterGame = true; 
	
	private float _fTimeIntro = TIME_INTRO; 
	
	
	bool bDoOnce = true;
	
	
	private bool _bOncePerGame = true;
	
	
	
	public void OnGUI()
	{
		
	
	}
	
	protected override void _updateSpawnHero()
	{
		// Si es la primera vez que se actualiza, spawamos el personaje y lo alojamos en _hHero
		if(!_hHero){
			_hHero = _heroManager.spawnHeroSinglePlayer();
			// Camara single player
			((CSinglePlayerCamera)_goCamera.GetComponent("CSinglePlayerCamera")).setTarget(_heroManager.getHero(0));
			_hHero.setHeroRender(false);
			
			if(iLevel!=9)
			{
				// Colocamos el murcielago en la posición del personaje
				_goBat.transform.position = _hHero.gameObject.transform.position;
				_goBat.SetActive(true);
			}
		// Cuando el personaje está spawneado, pasamos al estado siguiente
		}else if(_hHero.isSpawned()){
			_hHero.setBlocked(true);
			if(iLevel!=9)
			{
				// Antes se ve el murcielago del mundo
				_hHero.setActiveHero(false);
				_hHero.setHeroRender(true);
				setState(STATES.STATE_INTRO);
			}
		}
			
	}// _updateSpawnHero()
	
	
	
	protected override void _updateIntro()
	{
		
		_fTimeIntro -= Time.deltaTime;
		
		
		if(_fTimeIntro > 0){
			// Si el murcielago no está en la animación, que lo haga una sola vez
			if(bDoOnce && iLevel!=9 )
			{
				if (!_animBat.IsPlaying(_sAnimToPlay))
				{
					Vector3 vPos = new Vector3(_goBat.transform.position.x, _goBat.transform.position.y, _goBat.transform.position.z-0.5f);
					
					CUtil.playParticles(_goBatparticles, vPos);
					StartCoroutine(WaitALittle());
					
					bDoOnce = false;					
				}				
			}		
		
		}else{
			// Cuando acaba el tiempo de la intro se desactiva el murcielago y empieza el juego
			if(bEnterGame)
			{
					_goBat.SetActive(false);
					_hHero.setActiveHero(true);
					setState(STATES.STATE_GAME);
					bEnterGame=false;
			}
		}
	
	}// _updateIntro()
	
	
	protected override void _updateGame()
	{
		
		_fCurrentTime -= Time.deltaTime;
		
		_hHud.showTime((int)_fCurrentTime);
		
		// Si el tiempo restante es menor que 20 segundos, avisar
		
		if(_fCurrentTime < 20 && _bOncePerGame){
			
			// Para que no entre más veces en el juego del nivel
			_bOncePerGame = false;
			
			StartCoroutine(_hHud.metodoHurry());
			
		}
		
		// Si terminó el tiempo
		if(_fCurrentTime < 0){
			// Ahora el jugador muere por no haber acabado el nivel
			_hHero.die();
			_bTimeOut = true;
			setState(STATES.STATE_GAMEOVER);
		}else if(!_hHero.isAlive())
		{
			setState(STATES.STATE_GAMEOVER);	
		}
		
		else
		{
			// Comprobar condiciones de mision completada.
			if(!_bScoreComplete && _hHero.getPickedCrystals() >= _levelConf.iTargetScore[_iCurrentMission]){
				
				// Para que no se repita por los muchos fotogramas
				_bScoreComplete = true;
				if(_levelConf.iTargetScore[_iCurrentMission] >0)
					StartCoroutine(_hHud.metodoCrystalObtained());
				
			}
			if(!_bEnemyComplete && _hHero.getKilledEnemies() >= _levelConf.iTargetEnemies[_iCurrentMission]){
				_bEnemyComplete = true;
				// Si el numero de enemigos que hay que matar es 0 pasa de largo
				if( _levelConf.iTargetEnemies[_iCurrentMission] >0 )
				StartCoroutine(_hHud.metodoEnemiesKilled());
			}
			
			// Si se han cumplido todas las condiciones
			if(_bScoreComplete && _bEnemyComplete && iLevel!=9 && _hHud.CartelsFinished()){
				// Y cuando ya hayan terminado de salir los carteles, para que no salgan juntos
				_heroManager.getHero(0).rigidbody.velocity = Vector3.zero;
				setState(CLevelManager.STATES.STATE_COMPLETE_MISSION);
				if(_iCurrentMission >= _levelConf.iNumMissions)
					StartCoroutine(_hHud.metodoLevelComplete());
				else
					StartCoroutine(_hHud.waveComplete());

				if(!_hProfile) _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
				StartCoroutine(_hSoundManager.playSoundMusic(CSoundManager.SOUND.SND_VICTORY, this.transform.position, _hProfile.getMusicVol()));
				


			}
			
		}
	
	}// _updateGame()


	
	
	protected override void _updateGameOver()
	{
		dissapearAndKillAll();
	}
	
	// estado que se alcanza cuando se ha completado la mision con éxito
	protected override void _updateCompleteMission()
	{
		dissapearAndKillAll();

		
		if(_iCurrentMission >= _levelConf.iNumMissions)
			// CAMBIO DE NIVEL
			setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
		
		else if(_bWaveFinished){
			_bWaveFinished = false;
			// Necesario para que pueda entrar de nuevo en cada oleada
			_bOncePerGame = true;
			_hHero.setKilledEnemies(0);
			_hHero.setPickedCrystals(0);
			resetMission();
			
			if(_levelConf.iTargetScore[_iCurrentMission] > 0)
				_bScoreComplete = false;
			if(_levelConf.iTargetEnemies[_iCurrentMission] > 0)
				_bEnemyComplete = false;
			setState(CLevelManager.STATES.STATE_GAME);
		}
		
	}
	
	
	public override void _blokedHeroes(bool bBlocked){
		
		_hHero.setBlocked(bBlocked);		
	}
	
	// Para poner el estado del personaje
	public override void setHeroesState(CHeroManager.HERO_STATE state){
		
		_hHero.setState(state);
	}
	
	
	// Tras una breve espera se quita el murciélago y se activa el personaje.
	IEnumerator WaitALittle()
	{
		yield return new WaitForSeconds(0.25f);
		
		_goBat.SetActive(false);
		_hHero.setActiveHero(true);
		
	}
	
}// class CHistoryLevelManager
