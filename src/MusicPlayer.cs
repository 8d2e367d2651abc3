/*
 * Singleton that owns the music AudioSource and remembers the clip it started, so a scene can
 * request its track without restarting one that is already playing.
 */
using UnityEngine;
using Lib.Singleton;

public class MusicPlayer : Singleton<MusicPlayer> {

	[Header ("Music Player")]
	[SerializeField] AudioSource _musicAudioSource;

	AudioClip _currentMusicClip;

	public AudioClip CurrentMusicClip { get { return _currentMusicClip; } }

	//**********************************************************
	protected override void Awake()
	{
		base.Awake();
	}

	//---------------------------------------------------------------
	public void StopMusic()
	{
		if (_musicAudioSource.isPlaying)
		{
			_musicAudioSource.Stop();
			_currentMusicClip = null;
		}
	}

	//---------------------------------------------------------------
	public void PlayMusic(AudioClip music, bool loop = true, bool reset = false)
	{
		// Asking again for the clip already playing does nothing unless reset is true, which
		// restarts it.
		if (_musicAudioSource.isPlaying && _musicAudioSource.clip == music && !reset)
			return;
		
		StopMusic();

		_musicAudioSource.clip = music;
		_musicAudioSource.loop = loop;
		_musicAudioSource.Play();
		_currentMusicClip = music;
	}
}
