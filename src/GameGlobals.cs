/*
 * Keeps the game-wide audio and settings state. Awake takes the audio mixer from the SFX source's
 * output group, builds a key-to-clip table, grabs the MusicPlayer and SaveGame singletons, loads
 * the save and switches to the device language when it is supported. Start then pushes the saved
 * music and sound flags into the mixer. The MusicOn and SfxOn setters write the save record, mark
 * it dirty and set the mixer volume, so saving still needs a separate SaveGame.Save call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Lib.Singleton;
using SmartLocalization;

//---------------------------------------------------------------
[System.Serializable]
public class SFXEntry
{
	public string key;
	public AudioClip clip;
}

//---------------------------------------------------------------
public class GameGlobals : Singleton<GameGlobals>
{
	private const string SFX_VOLUME = "sfxVol";
	private const string MUSIC_VOLUME = "musicVol";

	[Header("Debug & levels")]
	[SerializeField] bool _unlockAllLevels = true;

	//---------------------------------------------------------------
	[Space(20)]
	[Header("SFX Player")]
	[SerializeField] AudioSource _sfxAudioSource;
	
	[Header("SFX Table")]
	[SerializeField] SFXEntry[] _sfx;

	Dictionary<string, AudioClip> _sfxTable;
	
	//---------------------------------------------------------------
	// Save Game
	SaveGame _saveGame;

	public bool UnlockAllLevels { get { return _unlockAllLevels; }}
	
	public int CurrentLevel {
		get { return _saveGame.SaveGameData.currentLevel; }
		set { _saveGame.SaveGameData.currentLevel = value; }
	}

	public bool MovePlayer {
		get { return _saveGame.SaveGameData.movePlayer; }
		set { _saveGame.SaveGameData.movePlayer = value; }
	}

	/// <summary>
	/// Unlike the properties around it, ShowCongrats lives in memory only and is never written to
	/// the save data.
	/// </summary>
	public bool ShowCongrats { get; set; }

	public SaveGame SaveGame { get { return _saveGame; } }

	//---------------------------------------------------------------
	// Music Player
	MusicPlayer _musicPlayer;

	public MusicPlayer MusicPlayer { get { return _musicPlayer; } }
	//---------------------------------------------------------------

	AudioMixer _audioMixer;

	public bool MusicOn {
		get { return _saveGame.SaveGameData.musicOn; }
		set {
			_saveGame.SaveGameData.musicOn = value;
			// Dirty lets a later unforced SaveGame.Save write this change.
			_saveGame.Dirty = true;

			// 0 dB leaves the exposed mixer parameter at full level and -80 dB is the mixer's
			// floor, which mutes the group without touching any clip.
			_audioMixer.SetFloat(MUSIC_VOLUME, (_saveGame.SaveGameData.musicOn) ? 0f : -80f);
		}
	}

	public bool SfxOn {
		get { return _saveGame.SaveGameData.soundOn; }
		set {
			_saveGame.SaveGameData.soundOn = value;
			_saveGame.Dirty = true;

			_audioMixer.SetFloat(SFX_VOLUME, (_saveGame.SaveGameData.soundOn) ? 0f : -80f);
		}
	}

	//**********************************************************
	protected override void Awake()
	{
		base.Awake();
		// When this object is not the registered Instance, the rest of setup is skipped, so a
		// second copy neither reloads the save nor rebuilds the tables.
		if (GetInstanceID() != Instance.GetInstanceID()) return;
		
		// Get audio mixer
		_audioMixer = _sfxAudioSource.outputAudioMixerGroup.audioMixer;

		// Create dictiinaries
		CreateDictionaries();

		// Music player
		_musicPlayer = MusicPlayer.Instance;

		// Save game
		_saveGame = SaveGame.Instance;
		// Load must finish here, before Start and the setting properties read SaveGameData.
		_saveGame.Load();

		// Localization
		LanguageManager.SetDontDestroyOnLoad();
		LanguageManager languageManager = LanguageManager.Instance;
		// A null result means the device language is not supported, and no language change is
		// made.
		SmartCultureInfo deviceCulture = languageManager.GetDeviceCultureIfSupported();
		if (deviceCulture != null)
		{
			languageManager.ChangeLanguage(deviceCulture);
		}
	}

	void Start() {
		// Assigning through the setters applies the saved flags to the mixer. They also set Dirty,
		// which is cleared below because nothing new needs saving.
		MusicOn = _saveGame.SaveGameData.musicOn;
		SfxOn = _saveGame.SaveGameData.soundOn;

		_saveGame.Dirty = false;
	}

	//---------------------------------------------------------------
	void CreateDictionaries()
	{
		// Sound
		if (_sfxTable == null)
		{
			_sfxTable = new Dictionary<string, AudioClip>();
			foreach (SFXEntry entry in _sfx)
			{
				// With duplicate keys, the first clip wins and later ones only log a warning.
				if (_sfxTable.ContainsKey(entry.key))
					Debug.LogWarning(string.Format("Sound table alredy contains key {0}", entry.key));
				else
					_sfxTable.Add(entry.key, entry.clip);
			}
		}
	}

	//---------------------------------------------------------------
	public void PlaySound(string key, float volumeScale = 1f)
	{
		AudioClip clip;
		// An unknown key plays nothing and raises no error. _sfxTable is built in Awake, so
		// PlaySound works only after that.
		if (_sfxTable.TryGetValue(key, out clip))
		{
			_sfxAudioSource.PlayOneShot(clip, volumeScale);
		}
	}

	//---------------------------------------------------------------
	public void PlaySoundRnd(string[] keyList, float volumeScale = 1f, int start = 0, int end = -1)
	{
		if (end == -1)
			end = keyList.Length;
		
		// Integer Random.Range excludes its upper bound, so the default end of keyList.Length can
		// pick any key. For example, three keys with start 1 pick index 1 or 2.
		PlaySound(keyList[Random.Range(start, end)], volumeScale);    
	}
}
