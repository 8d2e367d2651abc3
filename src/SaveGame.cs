/*
 * Persists a serialisable settings and progress record as JSON in the app's persistent data
 * folder. Load reads the file, or creates defaults and writes them at once when the file is
 * missing, empty or unparsable. Save writes only when Dirty is set or the save is forced, then
 * clears Dirty.
 */
using System.IO;
using UnityEngine;
using Lib.Singleton;

//---------------------------------------------------------------
[System.Serializable]
public class SaveGameData {
    public float version = 1;
    public int currentLevel = 0;
	public bool musicOn = true;
	public bool soundOn = true;
	public int[] levelHiScore = new int[18];
	public bool movePlayer = false;
	public int tutorialShown = 0;
}

//---------------------------------------------------------------
public class SaveGame : Singleton<SaveGame> {
	private const string SAVE_FILE_NAME = "saveGame.dat";

	string _filePath;

	SaveGameData _saveGameData;

	public SaveGameData SaveGameData { get { return _saveGameData; } }
	public bool Dirty { get; set; }
	
	//---------------------------------------------------------------
	protected override void Awake()
	{
		Persistent = true;
		base.Awake();

		// Load and Save both depend on _filePath, which is set only here in Awake.
		_filePath = Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME);
	}

    //---------------------------------------------------------------
    public void Save(bool forceSave = false) {
		if (!Dirty && !forceSave)
			return;

        string json = JsonUtility.ToJson(_saveGameData);
        File.WriteAllText(_filePath, json);
		Dirty = false;
   }

    //---------------------------------------------------------------
    public void Load() {
		if (File.Exists(_filePath) && new FileInfo(_filePath).Length > 0) {
            try {
                // Only ArgumentException from JsonUtility falls back to defaults below. Other
                // exceptions are not caught here.
                _saveGameData = JsonUtility.FromJson<SaveGameData>(File.ReadAllText(_filePath));
            } catch (System.ArgumentException) {
                _saveGameData = null;
            }
        }

		if (_saveGameData == null)
		{
			_saveGameData = new SaveGameData();
			// Dirty makes the unforced Save write the fresh defaults immediately, so the next
			// launch finds a valid file.
			Dirty = true;
			Save();
		}
	}
}
