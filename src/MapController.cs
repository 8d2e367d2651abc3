/*
 * Runs the level map scene. On start it reveals the unlocked spots and places the hero at the
 * current level. If a move is pending, it walks the hero to the next spot over half a second.
 * After that, a tap on a spot opens the level dialog, filled from LevelDefs and the saved high
 * scores. Escape either closes the open dialog or returns to the menu. _blockRaycast stays set
 * from the moment a dialog is shown until its hide animation finishes, and _blockInput lets only
 * one scene change start.
 */
using DG.Tweening;
using Lib.Singleton;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour
{
  public Fader fader;
  public Spot[] spots;
  public GameObject hero;
  public Sprite lastSpotSprite;

  [Header("Dialogs")]
  public GameObject dialogLevel;
  public GameObject dialogCongrats;
  [Space(20)]
  public GameObject dialogBlockingLayer;
  public GameObject menuButton;

  [Header("Music")]
  public AudioClip mapMusic;

  /// <summary>
  /// The Anim component on this same object animates the dialogs: showing a dialog triggers "Show",
  /// and hiding it waits for the "HideDialog" state to end.
  /// </summary>
  private Anim _animation;
  private bool _blockRaycast;
  private bool _blockInput;

  // HERO ANIMATION
  private static readonly float AVATAR_MOVE_TIME = 0.5f;
  private int _avatarSpotIndex;
  private bool _avatarMoving;
  private int _avatarMoveFrom;
  private int _avatarMoveTo;
  private float _avatarMoveTime;

  private void Start()
  {
    var globals = Singleton<GameGlobals>.Instance;

    // spots
    ShowSpots();

    _avatarSpotIndex = globals.CurrentLevel;
    hero.transform.position = spots[_avatarSpotIndex].transform.position;
    // Walk only when a move is flagged and a next spot exists. CurrentLevel is advanced now, and
    // the pulse at the end of the move reads it: with 5 spots and CurrentLevel 2, the hero goes
    // from spot 2 to spot 3 and CurrentLevel becomes 3.
    if(globals.MovePlayer && globals.CurrentLevel < spots.Length - 1)
    {
      // move avatar animation
      _avatarMoving = true;
      _avatarMoveFrom = _avatarSpotIndex;
      _avatarMoveTo = _avatarSpotIndex + 1;
      _avatarMoveTime = 0;
      globals.CurrentLevel++;
    }
    else
    {
      pulseSpot(spots[Singleton<GameGlobals>.Instance.CurrentLevel]);
    }
    // Clearing the flag stops a later load of this scene from walking the hero again.
    globals.MovePlayer = false;

    // dialogs
    _animation = GetComponent<Anim>();
    dialogBlockingLayer.SetActive(false);
    HideAllDialogs();
    if(globals.ShowCongrats)
    {
      globals.ShowCongrats = false;
      showCongratsDialog();
    }

    // music
    Singleton<GameGlobals>.Instance.MusicPlayer.PlayMusic(mapMusic);
  }

  private void Update()
  {
    if(_avatarMoving)
    {
      // The time is clamped so that t reaches exactly 1, which lets the equality check below end
      // the move.
      _avatarMoveTime = Mathf.Min(_avatarMoveTime + Time.deltaTime, AVATAR_MOVE_TIME);
      var t = _avatarMoveTime / AVATAR_MOVE_TIME;
      var posFrom = spots[_avatarMoveFrom].transform.position;
      var posTo = spots[_avatarMoveTo].transform.position;
      hero.transform.position = Vector2.Lerp(posFrom, posTo, t);
      // The sprite is flipped with x scale -1 when heading right and 1 otherwise.
      hero.transform.localScale = new Vector3(posFrom.x < posTo.x ? -1 : 1, 1, 1);
      if(_avatarMoveTime == AVATAR_MOVE_TIME)
      {
        _avatarMoving = false;
        pulseSpot(spots[Singleton<GameGlobals>.Instance.CurrentLevel]);
      }
    }
    else
      // touch events
      if(!_blockRaycast && Input.GetMouseButtonDown(0))
    {
      var point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
      // Only a 2D collider at the tapped world point can select a spot.
      var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(point));
      if(hit != null)
      {
        var spot = hit.GetComponent<Spot>();
        if(spot != null)
        {
          var id = spot.id;
          hero.transform.position = spot.transform.position;
          // The last spot has no following spot, so the hero keeps its facing there.
          if(spot.id < spots.Length - 1)
          {
            var nextSpotPos = spots[spot.id + 1].transform.position;
            hero.transform.localScale = new Vector3(spot.transform.position.x < nextSpotPos.x ? -1 : 1, 1, 1);
          }
          Singleton<GameGlobals>.Instance.CurrentLevel = id;
          var levelDef = LevelDefs.levelDefs[id];
          // id indexes LevelDefs and levelHiScore directly, so each spot's id must equal its level
          // index.
          showLevelDialog(id, levelDef.time, levelDef.hint, levelDef.bomb, levelDef.shuffle, Singleton<GameGlobals>.Instance.SaveGame.SaveGameData.levelHiScore[id]);
          pulseSpot(spot);
          Singleton<GameGlobals>.Instance.PlaySound("click");
        }
      }
    }

    // back button
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      // When a dialog is open and raycasts are blocked, Escape hides the dialog; in every other
      // case it goes back to the menu.
      if(dialogLevel.activeSelf || dialogCongrats.activeSelf)
      {
        if(_blockRaycast)
        {
          HideDialog();
          return;
        }
      }
      OnMenuButton();
    }
  }

  /// <summary>
  /// Only one spot pulses at a time, and this field holds the tween for that spot.
  /// </summary>
  Tweener pulseSpotTween;
  private void pulseSpot(Spot spot)
  {
    // The previous spot's scale is restored before its tween is killed; otherwise that spot would
    // stay stretched at its mid-pulse size.
    if(pulseSpotTween != null)
    {
      ((Transform)pulseSpotTween.target).localScale = Vector3.one;
      pulseSpotTween.Kill();
      pulseSpotTween = null;
    }
    pulseSpotTween = spot.transform.DOScale(new Vector3(1.35f, 1.25f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutCubic);
  }

  private void ShowSpots()
  {
    var saveGameData = Singleton<GameGlobals>.Instance.SaveGame.SaveGameData;
    for(int i = 0; i < spots.Length; i ++)
    {
      // A spot is shown if it is the first one or if the previous level has a score. Shown but
      // unbeaten spots get lastSpotSprite. For example, scores [120, 0, 0] show spot 0, show spot
      // 1 with lastSpotSprite, and hide spot 2.
      if(i == 0 || saveGameData.levelHiScore[i - 1] > 0) // first or previous is completed - show
      {
        if(saveGameData.levelHiScore[i] == 0)    // not completed yet
          spots[i].GetComponent<SpriteRenderer>().sprite = lastSpotSprite;
      }
      else        // else - hide
        spots[i].gameObject.SetActive(false);
    }
  }

  public void OnMenuButton()
  {
    if(_blockInput)
      return;
    _blockInput = true;

    // _blockInput is never cleared here because the scene is replaced once the 0.25 second fade
    // ends.
    fader.Fade(false, () =>
    {
      SceneManager.LoadScene("Menu");
    }, 0.25f);
  }

  private void HideAllDialogs()
  {
    dialogLevel.SetActive(false);
    dialogCongrats.SetActive(false);
  }

  public void HideDialog()
  {
    Singleton<GameGlobals>.Instance.PlaySound("click");
    // The dialogs are deactivated and taps re-enabled only after the Hide animation ends, so taps
    // stay blocked while it plays.
    _animation.TriggerAndWait("Hide", Animator.StringToHash("HideDialog"), 0, () =>
    {
      HideAllDialogs();
      dialogBlockingLayer.SetActive(false);
      if(!menuButton.activeSelf)
        menuButton.SetActive(true);
      _blockRaycast = false;
    });
  }

  public void showLevelDialog(int level, int time, int hintBonuses, int bombBonuses, int shuffleBonuses, int hiScore)
  {
    _blockRaycast = true;
    dialogBlockingLayer.SetActive(true);
    // Any dialog that is already open is hidden before this one is activated, so only one dialog
    // is visible.
    HideAllDialogs();
    menuButton.SetActive(false);
    dialogLevel.SetActive(true);
    dialogLevel.GetComponent<LevelDialog>().ShowLevelStats(level, time, hintBonuses, bombBonuses, shuffleBonuses, hiScore);
    _animation.TriggerAnim("Show");
  }

  public void showCongratsDialog()
  {
    _blockRaycast = true;
    dialogBlockingLayer.SetActive(true);
    HideAllDialogs();
    menuButton.SetActive(false);
    dialogCongrats.SetActive(true);
    _animation.TriggerAnim("Show");
  }

  public void onPlayButton()
  {
    if(_blockInput)
      return;
    _blockInput = true;

    Singleton<GameGlobals>.Instance.PlaySound("click");
    fader.Fade(false, () =>
    {
      SceneManager.LoadScene("Play");
    }, 0.25f);
  }
}
