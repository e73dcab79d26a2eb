/*
 * Each SOUND value plays the clip at the same index of clips, so the array must follow the enum's
 * order. One-shots go through PlayClipAtPoint. Each looped sound gets its own AudioSource, made on
 * first use and reused after that. The music has a single source, made in Awake. stopAllSounds
 * halts the loops and the music but not one-shots already playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Plays the game's sounds from one clip slot per SOUND: one-shot sounds at a position, looped sounds that
// stay on until stopSound, and one music track that can be paused and resumed.
public class CSoundManager : MonoBehaviour
{
	public enum SOUND
	{
		SND_BAT_SHOOT,
		SND_BOLT,
		SND_BOMB_EXPLOSION,
		SND_BUTTON_BACK,
		SND_BUTTON_BAG1,
		SND_BUTTON_BAG2,
		SND_BUTTON_DRAG,
		SND_BUTTON_OK,
		SND_BUTTON_PICKCOLOR,
		SND_BUTTON_WRONG,
		SND_CRYSTAL,
		SND_ENEMY_DEATH,
		SND_FAT_ZOMBIE_EXPLOSION,
		SND_GAME_OVER,
		SND_GHOST,
		SND_GHOST_DEATH,
		SND_GHOST_TREE_SHOOT,
		SND_HURRY_UP,
		SND_LEVELUP,
		SND_LVL_BOSS1,
		SND_LVL_WORLD_1_1,
		SND_LVL_WORLD_1_2,
		SND_LVL_WORLD_1_3,
		SND_MENU,
		SND_PICKUP_BAD_ITEM,
		SND_PICKUP_FLUTE,
		SND_PICKUP_GOOD_ITEM,
		SND_PICKUP_GROWDOWN,
		SND_PICKUP_GROWUP,
		SND_PICKUP_SHIELD,
		SND_PICKUP_WEAPON,
		SND_RECORD_SURVIVAL,
		SND_REWARD_AMMO,
		SND_REWARD_COIN,
		SND_RUNEFIRE_FX,
		SND_RUNEICE_FX,
		SND_SKELETON_SHOOT,
		SND_THUNDER,
		SND_TREE_DEATH,
		SND_TREE_REBORN,
		SND_VICTORY,
		SND_WEAPON_FLAME,
		SND_WEAPON_FREEZER,
		SND_WEAPON_LIGHTNINGWAVE,
		SND_MAX
	}

	public AudioClip[] clips = new AudioClip[(int)SOUND.SND_MAX];

	private AudioSource _music;
	/// <summary>
	/// SND_MAX means no music has started yet, so pause and resume match nothing until
	/// playSoundMusic sets a track.
	/// </summary>
	private SOUND _musicSound = SOUND.SND_MAX;
	/// <summary>
	/// One source per looped sound, so playing the same loop again restarts that source instead of
	/// stacking a second one.
	/// </summary>
	private Dictionary<SOUND, AudioSource> _loops = new Dictionary<SOUND, AudioSource>();

	void Awake()
	{
		_music = gameObject.AddComponent<AudioSource>();
		_music.playOnAwake = false;
	}

	private AudioClip getClip(SOUND sound)
	{
		// A SOUND past the end of clips yields null instead of an index error.
		return (int)sound < clips.Length ? clips[(int)sound] : null;
	}

	public void playSound(SOUND sound, Vector3 vPos, float fVolume = 1f, bool bLoop = false)
	{
		if (!bLoop)
		{
			AudioSource.PlayClipAtPoint(getClip(sound), vPos, fVolume);
			return;
		}
		AudioSource source;
		if (!_loops.TryGetValue(sound, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			_loops[sound] = source;
		}
		source.clip = getClip(sound);
		source.volume = fVolume;
		source.loop = true;
		source.Play();
	}

	public void stopSound(SOUND sound)
	{
		AudioSource source;
		if (_loops.TryGetValue(sound, out source)) source.Stop();
	}

	public void stopAllSounds()
	{
		foreach (AudioSource source in _loops.Values) source.Stop();
		_music.Stop();
	}

	/// <summary>
	/// The track starts at once, on the first step of the coroutine, which then yields a single
	/// frame.
	/// </summary>
	public IEnumerator playSoundMusic(SOUND sound, Vector3 vPos, float fVolume, bool bLoop = false)
	{
		_musicSound = sound;
		_music.clip = getClip(sound);
		_music.volume = fVolume;
		_music.loop = bLoop;
		_music.Play();
		yield return null;
	}

	public IEnumerator pauseSoundMusic(SOUND sound)
	{
		// Only the track that was last started is paused, so a stale SOUND leaves the music
		// playing.
		if (_musicSound == sound) _music.Pause();
		yield return null;
	}

	public IEnumerator resumeSoundMusic(SOUND sound, float fVolume)
	{
		// Resumes only the last started track, and only when it is not already playing.
		if (_musicSound == sound && !_music.isPlaying)
		{
			_music.volume = fVolume;
			_music.Play();
		}
		yield return null;
	}

	public float GetDurationSound(SOUND sound)
	{
		AudioClip clip = getClip(sound);
		// A sound with no clip reports a duration of 0.
		return clip != null ? clip.length : 0f;
	}
}
