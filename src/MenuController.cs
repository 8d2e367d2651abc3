/*
 * Runs the main menu. It copies the global sound and music settings into the toggles, plays the
 * menu music, and plays a random wood sound every 2 to 5 seconds. The toggle handlers write the
 * settings back to GameGlobals. The Play and Help buttons fade out and load their scene, and
 * _blockInput lets only the first press through. Escape quits the application.
 */
using Lib.Singleton;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
  [Header("Toggles")]
  public Toggle sound;
  public Toggle music;

  [Header("Music")]
  public AudioClip menuMusic;

  [Header("Fader")]
  public Fader fader;

  /// <summary>
  /// This is set while Start assigns isOn, because assigning isOn raises the toggle's change event,
  /// which would otherwise play a click and write the setting back.
  /// </summary>
  bool _ignoreToggleEvent;
  bool _blockInput;

  // Start is called before the first frame update
  void Start()
  {
    // ignore toggle events while initializing toggles
    _ignoreToggleEvent = true;
    sound.isOn = Singleton<GameGlobals>.Instance.SfxOn;
    music.isOn = Singleton<GameGlobals>.Instance.MusicOn;
    _ignoreToggleEvent = false;

    _blockInput = false;

    Singleton<GameGlobals>.Instance.MusicPlayer.PlayMusic(menuMusic);

    StartCoroutine(MakeWoodSounds());
    Singleton<GameGlobals>.Instance.PlaySound("branch");
  }

  // Update is called once per frame
  void Update()
  {
    if(Input.GetKeyDown(KeyCode.Escape))
      Application.Quit();
  }

  IEnumerator MakeWoodSounds()
  {
    // The loop runs until the coroutine stops, which happens when this object is destroyed along
    // with the scene.
    while(true)
    {
      var waitTime = Random.Range(2f, 5f);
      yield return new WaitForSeconds(waitTime);
      Singleton<GameGlobals>.Instance.PlaySoundRnd(new string[] {
        "wood1",
        "wood2",
        "wood3"
      });
    }
  }

  public void onMusicToggle(bool on)
  {
    if(_ignoreToggleEvent)
      return;

    Singleton<GameGlobals>.Instance.PlaySound("click");
    Singleton<GameGlobals>.Instance.MusicOn = on;
  }

  public void onSoundToggle(bool on)
  {
    if(_ignoreToggleEvent)
      return;

    Singleton<GameGlobals>.Instance.PlaySound("click");
    Singleton<GameGlobals>.Instance.SfxOn = on;
  }

  public void onPlayButton()
  {
    if(_blockInput)
      return;
    _blockInput = true;

    Singleton<GameGlobals>.Instance.PlaySound("click");
    // The game is saved before the map scene is loaded.
    Singleton<GameGlobals>.Instance.SaveGame.Save(true);
    fader.Fade(false, () =>
    {
      SceneManager.LoadScene("Map");
    }, 0.25f);
  }

  public void onHelpButton()
  {
    if(_blockInput)
      return;
    _blockInput = true;

    Singleton<GameGlobals>.Instance.PlaySound("click");
    fader.Fade(false, () =>
    {
      SceneManager.LoadScene("Help");
    }, 0.25f);
  }
}
