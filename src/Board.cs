/*
 * Runs a pair-matching board where two tiles of equal value are removed when the player picks them
 * and they can be joined by at most three straight segments through empty cells. Grid occupancy
 * lives in _level and live tiles in _tiles. getPath and its helpers read _level and record the
 * route in _path, which paintPath then draws. Start loads the level through prepareLevel, which
 * places shuffled pairs and rearranges them with garantSolution so a clearing order exists. Update
 * then drives the clock, input and idle animations only while the state is RUNNING. The hint, bomb
 * and shuffle buttons spend per-level stocks, and win or fail closes the level once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Board : MonoBehaviour {
    [Header("Debug")]
    public bool boardDebug;

    [Space(20)]
    public PlayController playController;

    [Header("GUI")]
    public GUIPanel guiPanel;

    [Header("Markers")]
    public GameObject[] highlights;
    public HintHighlight[] hintHighlights;
    public Explosion[] explosions;
    public GameObject[] dots, vLines, hLines;
    public ComboInfo comboInfo;
    
    /// <summary>
    /// Drawing puts column 1 and row 1 at the board offset, so with 17 by 10 cells columns 1 to 15
    /// and rows 1 to 8 form the centred block, while column 0, row 0 and the last column and row
    /// lie outside it.
    /// </summary>
    public static readonly int BOARD_X = 17;
    public static readonly int BOARD_Y = 10;
    public static readonly float HINT_TIME = 5f;
    public static readonly float COMBO_TIME = 4f;
    public static readonly int COMBO_BONUS_PER_COMBO = 100;
    public static readonly int LEVEL_BONUS_BASE = 500;
    public static readonly int LEVEL_BONUS_PER_LEVEL = 250;
    public static readonly int TIME_BONUS_PER_SEC = 100;
    public static readonly int SCORE_PER_MATCH = 100;
    
    private float _boardOffsetX, _boardOffsetY;
    private enum eState {
        RUNNING, PAUSED
    };
    /// <summary>
    /// Starts paused so Update ignores the clock and input until setRunning fires after the tiles'
    /// show-in delay.
    /// </summary>
    private eState _state = eState.PAUSED;
    private bool _hintOn;
    private float _hintTime;
    private Tile _selectedTile = null;
    private bool _shuffleRunning = false;
    private bool _restartRunning = false;

    /// <summary>
    /// Holds occupancy only: any value above zero blocks a path. Tile values live on the Tile
    /// objects, so swapping tiles never changes this grid.
    /// </summary>
    private int[,] _level = new int[BOARD_Y, BOARD_X];
    private int _tilesCount;
    private List<Tile> _tiles;
    private float _timeToNextAnim;
    private readonly float MIN_ANIM_TIME = 0.2f;
    private readonly float MAX_ANIM_TIME = 0.5f;

    private float _levelTimeMax;
    private float _levelTime;
    private int _levelHints;
    private int _levelBombs;
    private int _levelShuffle;
    private int _score;
    private int _comboCount;
    private float _lastMatchTime;
    private int _comboInfoCount;
    private int _totalLevelScore;
    private bool _gameOver;
    
    /// <summary>
    /// Route of the last successful path search: up to four grid points and then an entry with x =
    /// -1 as terminator, so five slots fit the longest two-turn route.
    /// </summary>
    private Vector2[] _path = new Vector2[5];
    /// <summary>
    /// Pair found by nextMatch or randomPair, read by the hint, the bomb and garantSolution.
    /// </summary>
    private Tile[] _nextMatch = new Tile[2];

    public bool ShuffleRunning { get { return _shuffleRunning; } }
    public bool RestartRunning { get { return _restartRunning; } }
    
    private TileFactory _tileFactory;

    private void Awake()
    {
        _tileFactory = GetComponent<TileFactory>();
    }
    
    void Start () {
        // Example with BOARD_X = 17: fifteen inner columns span 15 tile widths, so column 1 starts
        // half that span left of x = 0.5 and column 15 ends half that span right of it.
        _boardOffsetX = 0.5f - ((BOARD_X-2) * Tile.TILE_WIDTH / 2);
        _boardOffsetY = (BOARD_Y-2) * Tile.TILE_HEIGHT / 2;
        _state = eState.PAUSED; // NEEDED TO FORCE TILES TO BE REAPPEARED

        int levelIdx = GameGlobals.Instance.CurrentLevel;
        prepareLevel(LevelDefs.levelDefs[levelIdx]);
        guiPanel.levelText.text = "lvl " + (levelIdx + 1);

        _shuffleRunning = false;
        _restartRunning = false;
    }
	
	void Update () {
		if(_state == eState.PAUSED) return;

		// Whole seconds before this frame's decrement, compared with t2 to detect crossing a
		// second boundary.
		int t1 = (int)_levelTime;
		_levelTime = Mathf.Max(_levelTime - Time.deltaTime, 0);
		guiPanel.timeBar.SetPercent(_levelTime / _levelTimeMax);
		if(_hintOn && (_hintTime -= Time.deltaTime) <= 0) {
			clearHintHighlights();
		}
		
		// The clock is clamped at zero, so this is reached once before the pause makes Update
		// return early; fail is also guarded against a repeat.
		if(_levelTime == 0) {
			_state = eState.PAUSED;
			fail();
		}
		int t2 = (int)_levelTime;
		// Ticks once per second in the last nine seconds. For example, 5.02 falling to 4.99 gives
		// t1 = 5 and t2 = 4, so it plays; reaching zero does not tick.
		if(t2 > 0 && t2 < 10 && t2 < t1) {
		    GameGlobals.Instance.PlaySound("timetick");
		}
		
		if (!Application.isMobilePlatform)
		{
		    if (Input.GetMouseButtonDown(0))
		    {
		        Vector2 mousePos2D = new Vector2(Input.mousePosition.x,
		            Input.mousePosition.y);
		        // A zero-direction 2D raycast returns the collider under that world point, so only
		        // objects with a collider and a Tile component react.
		        RaycastHit2D hit = Physics2D.Raycast(
		            Camera.main.ScreenToWorldPoint(mousePos2D),
		            Vector2.zero);
		
		        if (hit)
		        {
		            Tile tile = hit.collider.gameObject.GetComponent<Tile>();
		            if (tile != null)
		            {
		                onTileClicked(tile);
		            }
		        }
		    }
		}
		else
		{
		    // Each touch that began this frame counts as a click, so two fingers can pick both
		    // tiles in one frame.
		    for (int i = 0; i < Input.touchCount; i++)
		    {
		        Touch touch = Input.touches[i];
		        if (touch.phase == TouchPhase.Began)
		        {
		            Vector2 mousePos2D = new Vector2(touch.position.x,
		                touch.position.y);
		            RaycastHit2D hit = Physics2D.Raycast(
		                Camera.main.ScreenToWorldPoint(mousePos2D),
		                Vector2.zero);
		
		            if (hit)
		            {
		                Tile tile = hit.collider.gameObject.GetComponent<Tile>();
		                if (tile != null)
		                {
		                    onTileClicked(tile);
		                }
		            }
		        }
		    }
		}
		
		_timeToNextAnim -= Time.deltaTime;
		if (_timeToNextAnim <= 0 && _tiles != null && _tiles.Count > 0)
		{
		    _timeToNextAnim = UnityEngine.Random.Range(MIN_ANIM_TIME, MAX_ANIM_TIME);
		
		    // Integer Range excludes its upper bound, giving 1 or 2. The loop runs from that down
		    // to zero inclusive, so 2 or 3 random tiles animate, possibly the same one twice.
		    int aniCount = UnityEngine.Random.Range(1, 3);
		    for (int i = aniCount; i >= 0; i--)
		    {
		        _tiles[UnityEngine.Random.Range(0, _tiles.Count)].PlayAnim();
		    }
		}
	}
	
	//INICIALIZACE LEVELU
	void prepareLevel(Level level) {
	    // Markers from a previous round are hidden first, then the grid is filled, tiles are
	    // placed and garantSolution rearranges them before selection, hint and score are reset.
	    // The level becomes playable 0.75 s later through setRunning, which also clears the
	    // restart flag.
	    _restartRunning = true;
		clearSmoke();
		clearMatches();
		clearHighlights();
		clearHintHighlights();

		copyLevelData(level); //zkopirovani dat z array pokud se generuje nahodny level tak jej zkopirujeme
		setStones(); //umisteni kamenu do hraciho gridu
		garantSolution(); //garantuj reseni
		_selectedTile = null;
		_hintOn = false;
		clearScore();
		_lastMatchTime = 0;
		_gameOver = false;
		
		Invoke("setRunning", 0.75f);
	}
	
	/// <summary>
	/// Called by name through Invoke, so renaming it silently breaks the delayed start.
	/// </summary>
	private void setRunning() {
	    _restartRunning = false;
	    _state = eState.RUNNING;
	}

	//ZKOPIROVANI LEVEL DAT DO MATICE HRY
	void copyLevelData(Level levelData) {
		// Counts occupied cells. An odd count means one tile can never get a partner; it is logged
		// but loading goes on.
		int tilesCount = 0;
		int[,] data = levelData.data;
		for (int i = 0; i < data.GetLength(0); i++)
		for (int j = 0; j < data.GetLength(1); j++)
		{
			int cell = data[i, j];
			if (cell > 0) tilesCount++;
			_level[i, j] = cell;
		}
		if(tilesCount % 2 != 0) {
			Debug.LogError("Level je spatne postaveny!!!");
		}
		_tilesCount = tilesCount;
		
		_levelTimeMax = levelData.time;
		_levelTime = _levelTimeMax;
		guiPanel.timeBar.SetPercent(1);	
		
		_levelHints = levelData.hint;
		guiPanel.bonusHint.SetText(_levelHints.ToString());
		_levelBombs = levelData.bomb;
		guiPanel.bonusBomb.SetText(_levelBombs.ToString());
		_levelShuffle = levelData.shuffle;
		guiPanel.bonusShuffle.SetText(_levelShuffle.ToString());
	}

	//NASTAVENI KAMENU DO GRIDU
	void setStones() {
		// Tile values run from 1 to TilesCount, and CreateTile receives value - 1.
		int[] tileTypes = new int[_tileFactory.TilesCount];
		for (int i = 0; i < _tileFactory.TilesCount; i++) {
		    tileTypes[i] = i + 1;
		}

		// Builds the values in pairs. Range(0, r) excludes r; the chosen value moves to slot r and
		// the pool shrinks, so values do not repeat until the pool wraps. Example with 3 types and
		// 4 tiles: r = 2, picking index 1 gives a pair of 2s and pool [1,3,2]; r = 1, index 0
		// gives a pair of 1s.
		int r = _tileFactory.TilesCount - 1;
		int[] randomOrder = new int[_tilesCount];
		for(int i = 0; i < _tilesCount / 2; i++) {
			int ro = UnityEngine.Random.Range(0, r);
			int type = tileTypes[ro];
			randomOrder[i * 2] = type;
			randomOrder[i * 2 + 1] = type;
			tileTypes[ro] = tileTypes[r];
			tileTypes[r] = type;
			if(--r < 0) r = _tileFactory.TilesCount - 1;
		}

		// Walks the grid row by row and draws a random unused value for each occupied cell, moving
		// the last unused value into the drawn slot, so each entry of randomOrder is used once.
		_tiles = new List<Tile>(_tilesCount);
		r = randomOrder.Length - 1;
		for(int i = 0; i < _level.GetLength(0); i++)
			for(int j = 0; j < _level.GetLength(1); j++) {
				if(_level[i, j] > 0) {
					int ro = UnityEngine.Random.Range(0, r);
					int tType = randomOrder[ro];
					randomOrder[ro] = randomOrder[r--];
					
					
					Vector3 worldPos = getGridCenter(j, i);
					Tile tile = _tileFactory.CreateTile(tType - 1);
					tile.GridX = j;
					tile.GridY = i;
					tile.transform.parent = gameObject.transform;
					tile.transform.position =
					    new Vector3(worldPos.x, worldPos.y, j * 0.001f + i * 0.1f);
				    tile.Show(UnityEngine.Random.Range(0f, 0.5f));
					
					_tiles.Add(tile);
				}
			}
	}

	void highlightTile(Tile aTile, bool aFirstSelection) {
		// Slot 0 marks the first pick, slot 1 the second.
		GameObject hl = highlights[aFirstSelection ? 0 : 1];
		Vector3 pos = getTileCenter(aTile);
		hl.transform.position = pos;
		hl.SetActive(true);
	}

	void clearSmoke() {
		explosions[0].gameObject.SetActive(false);
		explosions[1].gameObject.SetActive(false);
	}

	void clearMatches() {
		// Marker counts are fixed at four dots and two lines of each direction, the most a
		// two-turn route needs.
		for(int i = 0; i < 4; i++)
			dots[i].SetActive(false);
		for(int i = 0; i < 2; i++) {
			hLines[i].SetActive(false);
			vLines[i].SetActive(false);
		}
	}

	void clearHighlights() {
		highlights[0].SetActive(false);
		highlights[1].SetActive(false);
		_selectedTile = null;
	}

	void clearHintHighlights() {
		hintHighlights[0].gameObject.SetActive(false);
		hintHighlights[1].gameObject.SetActive(false);
		_hintOn = false;
		
		// Restores full opacity of the hint button, dimmed by onHintButton while a hint shows.
		guiPanel.bonusHint.Image.color = new Color(1, 1, 1, 1);
	}
	
	/// <summary>
	/// Top-left corner of a cell; getGridCenter adds half a tile. Z uses the same formula as tile
	/// placement.
	/// </summary>
	Vector3 getGridPosition(int aX, int aY) {
		return new Vector3(_boardOffsetX + (aX-1) * Tile.TILE_WIDTH,
		                   _boardOffsetY - (aY-1) * Tile.TILE_HEIGHT,
		                   aX * 0.001f + aY *  0.1f);
	}

	
	Vector3 getGridCenter(int aX, int aY) {
		return new Vector3(_boardOffsetX + (aX-1) * Tile.TILE_WIDTH + (Tile.TILE_WIDTH / 2),
		                   _boardOffsetY - (aY-1) * Tile.TILE_HEIGHT - (Tile.TILE_HEIGHT / 2),
		                   aX * 0.001f + aY * 0.1f);
	}

	Vector3 getTilePosition(Tile aStone) {
		return getGridPosition(aStone.GridX, aStone.GridY);
	}

	Vector3 getTileCenter(Tile aStone) {
		return getGridCenter(aStone.GridX, aStone.GridY);
	}

	/// <summary>
	/// Returns the first connectable equal-value pair in list order and stores it in _nextMatch.
	/// Each try also overwrites _path. Cost is quadratic in the tile count.
	/// </summary>
	bool nextMatch() {
		for(int i = 0; i < _tiles.Count; i++) {
			Tile t1 = _tiles[i];
			for(int j = i + 1; j < _tiles.Count; j++) {
				Tile t2 = _tiles[j];
				if(t1.value == t2.value) {
					if(getPath(t1, t2)) {
						_nextMatch[0] = t1;
						_nextMatch[1] = t2;
						return true;
					}
				}
			}
		}
		return false;
	}

	void garantSolution() {
		// Works on the live _tiles and _level, then puts the saved copies back, so only tile
		// positions changed by swapTiles remain. It simulates play by removing connectable pairs.
		// When stuck, it takes tile 0, a later tile of the same value and a tile of another value
		// connected to tile 0. It swaps the last two so the match sits at a connected cell, then
		// removes that pair. Swaps involve only tiles still present and never change occupancy, so
		// the simulated removals stay playable in order.
		List<Tile> orgTiles = new List<Tile>(_tiles);
		int[,] orgLevel = (int[,])_level.Clone();
		while(_tiles.Count > 0) {
			while(nextMatch()) {
				clearTile(_nextMatch[0]);
				clearTile(_nextMatch[1]);
			}
			//zkus se alespon zbavit dvojice
			if(_tiles.Count == 0) break;
			int noConT1 = -1;
			int sameT = -1, diffT = -1;
			int currT = 0;
			// The scan stops once both a same-value tile and a connected different-value tile are
			// found; tile 0 is always the anchor.
			for(int i = 0; i < _tiles.Count; i++) {
				if(noConT1 == -1) {
					noConT1 = i;
					currT = _tiles[i].value;
				}
				else if(_tiles[i].value == currT ){
					sameT = i;
				}
				else if(getPath(_tiles[noConT1], _tiles[i])) {
					diffT = i;
				}
				if(noConT1 > -1 && sameT > -1 && diffT > -1) break;
			}
			swapTiles(_tiles[sameT], _tiles[diffT]);
			Tile t1 = _tiles[noConT1];
			Tile t2 = _tiles[sameT];
			clearTile(t1);
			clearTile(t2);

		}
		_tiles = orgTiles;
		_level = orgLevel;
	}

	/// <summary>
	/// Exchanges grid coordinates and moves both transforms straight to their new cell centres.
	/// _level is untouched because both cells stay occupied.
	/// </summary>
	void swapTiles(Tile aTile1, Tile aTile2) {
		int tmp = aTile1.GridX;
		aTile1.GridX = aTile2.GridX;
		aTile2.GridX = tmp;
		tmp = aTile1.GridY;
		aTile1.GridY = aTile2.GridY;
		aTile2.GridY = tmp;
		
		Vector3 pos = getGridCenter(aTile1.GridX, aTile1.GridY);
		aTile1.transform.position = pos;

		pos = getGridCenter(aTile2.GridX, aTile2.GridY);
		aTile2.transform.position = pos;
	}


	void randomPair()
	{
	    // Picks a random tile from all but the last index, since integer Range excludes its bound.
	    // It pairs that tile with the first other tile of the same value, with no path check. If
	    // none exists both slots stay null, which onBombButton tests.
	    _nextMatch[0] = _nextMatch[1] = null;
	    Tile t1 = _tiles[UnityEngine.Random.Range(0, _tiles.Count - 1)];
	    for (int i = 0; i < _tiles.Count; i++)
		{
			Tile t2 = _tiles[i];
			if(t1 != t2 && t1.value == t2.value)
			{
					_nextMatch[0] = t1;
					_nextMatch[1] = t2;
					return;
			}
		}
	}

	bool getPath(Tile aTile1, Tile aTile2) {
		int x1 = aTile1.GridX;
		int y1 = aTile1.GridY;
		int x2 = aTile2.GridX;
		int y2 = aTile2.GridY;

		// Tries straight, then one-turn, then two-turn routes; the first success leaves its route
		// in _path.
		return getPath1(x1, y1, x2, y2) || getPath2(x1, y1, x2, y2) || getPath3(x1, y1, x2, y2);
	}

	/// <summary>
	/// Succeeds when both cells share a row or column and every cell strictly between them is
	/// empty; adjacent cells have nothing between and pass. The endpoints themselves are not
	/// checked. aFillPath and aAt write both points into _path at an offset and end it with -1.
	/// </summary>
	bool getPath1(int aX1, int aY1, int aX2, int aY2, bool aFillPath = true, int aAt = 0) {
		if(aX1 == aX2) {
			int f = Mathf.Min(aY1, aY2) + 1;
			int t = Mathf.Max(aY1, aY2) - 1;
			for(int r = f; r <= t; r++) {
				if(_level[r, aX1] > 0) return false;
			}
		}
		else if(aY1 == aY2) {
			int f = Mathf.Min(aX1, aX2) + 1;
			int t = Mathf.Max(aX1, aX2) - 1;
			for(int c = f; c <= t; c++) {
				if(_level[aY1, c] > 0) return false;
			}
		}
		else return false;
		if(aFillPath) {
			_path[aAt].x = aX1;
			_path[aAt].y = aY1;
			_path[aAt+1].x = aX2;
			_path[aAt+1].y = aY2;
			_path[aAt+2].x = -1;
		}
		return true;
	}

	/// <summary>
	/// One-turn route through the empty corner (x2,y1) or (x1,y2). The first leg is checked without
	/// writing, and the second leg writes corner and end after the start. Example: (2,3) to (5,6)
	/// through (5,3) gives start, (5,3), (5,6), -1.
	/// </summary>
	bool getPath2(int aX1, int aY1, int aX2, int aY2, bool aFillPath = true, int aAt = 0) {
		if(aX1 == aX2 || aY1 == aY2) return false;
		_path[aAt].x = aX1;
		_path[aAt].y = aY1;

		if(_level[aY1, aX2] == 0 && getPath1(aX1, aY1, aX2, aY1, false) &&
				getPath1(aX2, aY1, aX2, aY2, aFillPath, aAt+1))
			return true;
		if(_level[aY2, aX1] == 0 && getPath1(aX1, aY1, aX1, aY2, false) &&
				getPath1(aX1, aY2, aX2, aY2, aFillPath, aAt+1))
			return true;

		return false;
	}

	/// <summary>
	/// Two-turn route: walks out from the start in each of the four directions over empty cells,
	/// stopping at the grid edge or the first occupied cell. From each cell it tries a one-turn
	/// route to the target, written from slot 1, giving start, first turn, second turn, end.
	/// </summary>
	bool getPath3(int aX1, int aY1, int aX2, int aY2, bool aFillPath = true) {
		if(aFillPath) {
			_path[0].x = aX1;
			_path[0].y = aY1;
		}
		for(int i = aX1 + 1; i < BOARD_X && _level[aY1, i] == 0; i++) {
			if(getPath2(i, aY1, aX2, aY2, aFillPath, 1))
				return true;
		}
		for(int i = aX1 - 1; i >= 0 && _level[aY1, i] == 0; i--) {
			if(getPath2(i, aY1, aX2, aY2, aFillPath, 1))
				return true;
		}
		for(int i = aY1 + 1; i < BOARD_Y && _level[i, aX1] == 0; i++) {
			if(getPath2(aX1, i, aX2, aY2, aFillPath, 1))
				return true;
		}
		for(int i = aY1 - 1; i >= 0 && _level[i, aX1] == 0; i--) {
			if(getPath2(aX1, i, aX2, aY2, aFillPath, 1))
				return true;
		}
		return false;
	}

	void clearPair(Tile aTile1, Tile aTile2) {
		//zhasni obe nebo zadnou highlightku
		if(hintHighlights[0].Tile == aTile1 || hintHighlights[1].Tile == aTile1 ||
			hintHighlights[0].Tile == aTile2 || hintHighlights[1].Tile == aTile2) {
			// If either tile is hinted, both hint markers go, so a hint never points at one
			// leftover tile.
			clearHintHighlights();
		}

		clearHighlights();
		// The tiles leave _tiles and _level at once, while their hide animations run and destroy
		// the objects afterwards.
		clearTile(aTile1); //odstran data z pole
		clearTile(aTile2);
		_tilesCount -= 2;
		//skryj kameny
		aTile1.Hide(0, delegate()
		{
            aTile1.gameObject.SetActive(false);
            Destroy(aTile1.gameObject);
		});
		aTile2.Hide(0, delegate()
		{
            aTile2.gameObject.SetActive(false);
            Destroy(aTile2.gameObject);
		});

		// With boardDebug any single match wins. The state pauses first, so the clock and clicks
		// stop during the 0.35 s before win runs.
		if(_tilesCount == 0 || boardDebug) {
			_state = eState.PAUSED;
			Invoke("win", 0.35f);
		}
		else {
			// A board with no connectable pair is rearranged in place; tiles jump to their new
			// cells without animation.
			if(!nextMatch()) {
				Debug.Log("No more moves ... reshuffling");
				garantSolution();
			}
		}
	}

	/// <summary>
	/// Empties the cell and drops the tile from the list; the GameObject is left alone.
	/// </summary>
	void clearTile(Tile aTile) {
		_tiles.Remove(aTile);
		_level[aTile.GridY, aTile.GridX] = 0;
	}

	int getTileIndex(Tile aStone) {
		for(int i = 0; i < _tiles.Count; i++)
			if(_tiles[i] == aStone)
				return i;
		return -1;
	}

	//REAKCE NA KLIKNUTI PODOBNE FUNGUJE I PRO HL
	void onTileClicked(Tile aTile) {
	    // Clicks move through selection states. The first click selects and clicking the same tile
	    // deselects. A second tile of equal value with a route is removed, and any other tile
	    // becomes the new first pick.
	    GameGlobals.Instance.PlaySound("tileselect");
		if(_selectedTile == null) {
			highlightTile(aTile, true);
			_selectedTile = aTile;
		}
		else if(_selectedTile == aTile) {
			clearHighlights();
			_selectedTile = null;
		}
		else if(_selectedTile.value == aTile.value) {
			highlightTile(aTile, false);
			if(getPath(_selectedTile, aTile)) {
				if (addScore())
				{
				    // Shows the chain one above the counter, so the second quick match shows x2,
				    // at the midpoint between both tiles.
				    comboInfo.SetCombo(_comboInfoCount + 1,
				        (_selectedTile.transform.position +
				         aTile.transform.position)/2);
				    GameGlobals.Instance.PlaySound("combo");
				}
				// Must run before clearPair, which may call nextMatch or garantSolution and so
				// overwrite _path.
				paintPath(); //vykresli cestu do matice
				clearPair(_selectedTile, aTile);
				_selectedTile = null;

			}
			else {
				clearHighlights();
				highlightTile(aTile, true);
				_selectedTile = aTile;
			}
		}
		else {
			clearHighlights();
			highlightTile(aTile, true);
			_selectedTile = aTile;
		}
	}

	void paintPath() {
		// Sprite sizes in world units let each line be scaled to the gap between dot centres.
		Vector3 dotSize = dots[0].GetComponent<SpriteRenderer>().sprite.bounds.size;
		Vector3 heSize = hLines[0].GetComponent<SpriteRenderer>().sprite.bounds.size;
		Vector3 veSize = vLines[0].GetComponent<SpriteRenderer>().sprite.bounds.size;

		int h = 0;
		int v = 0;
		//vykresli cary
		for(int i = 1; _path[i].x != -1; i++) {
			int x1 = (int)_path[i-1].x;
			int y1 = (int)_path[i-1].y;
			int x2 = (int)_path[i].x;
			int y2 = (int)_path[i].y;
			Vector3 v1 = getGridCenter(x1, y1);
			Vector3 v2 = getGridCenter(x2, y2);
			// Clamps each endpoint between minus and plus half the screen size, inset by half a
			// dot.
			v1.y = Mathf.Clamp(v1.y, -(Screen.height / 2) + dotSize.y / 2, (Screen.height / 2)  - dotSize.y / 2);
			v2.y = Mathf.Clamp(v2.y, -(Screen.height / 2) + dotSize.y / 2, (Screen.height / 2)  - dotSize.y / 2);
			v1.x = Mathf.Clamp(v1.x, -(Screen.width / 2) + dotSize.x / 2, (Screen.width / 2)  - dotSize.x / 2);
			v2.x = Mathf.Clamp(v2.x, -(Screen.width / 2) + dotSize.x / 2, (Screen.width / 2)  - dotSize.x / 2);
			GameObject line = null;
			float lineX = v1.x, lineY = v1.y;
			// Equal rows mean a horizontal segment. The line sits midway and its length is the gap
			// minus 0.8 dot widths, scaled against the sprite's own width.
			if(Mathf.Abs(y1 - y2) < 0.001f) {
				line = hLines[h++];
				lineX = v1.x + (v2.x - v1.x) / 2;
				float s = Mathf.Abs(v2.x - v1.x) - (dotSize.x * 0.8f);
				line.transform.localScale = new Vector3(s / heSize.x, 1, 1);
			}else {
				line = vLines[v++];
				lineY = v1.y + (v2.y - v1.y) / 2;
				float s = Mathf.Abs(v2.y - v1.y) - (dotSize.y * 0.8f);
				line.transform.localScale = new Vector3(1, s / veSize.y, 1);
			}
            if(line != null) {
                line.transform.position = new Vector3(lineX, lineY, 0.1f);
                line.SetActive(true);
            }
		}
		//vykresli tecky
		v = 0; h = 0;
		// One dot per route point, at most four.
		for(int i = 0; _path[i].x != -1; i++) {
			GameObject gmo = dots[v++];
			Vector3 v1 = getGridCenter((int)_path[i].x, (int)_path[i].y);
			v1.y = Mathf.Clamp(v1.y, -(Screen.height / 2) + dotSize.y / 2, (Screen.height / 2)  - dotSize.y / 2);
			v1.x = Mathf.Clamp(v1.x, -(Screen.width / 2) + dotSize.x / 2, (Screen.width / 2)  - dotSize.x / 2);
			gmo.transform.position = new Vector3(v1.x, v1.y, 0);
			gmo.SetActive(true);
		}
		//animuj sejmuti
		setMatchAlpha(1);
		StartCoroutine(FadeOutMatch(0.25f));
	}

	void setMatchAlpha(float alpha) {
		for(int i = 0; i < 4; i++) {
			SpriteRenderer r = dots[i].GetComponent<SpriteRenderer>();
			Color c = r.color;
			c.a = alpha;
			r.color = c;
		}
		for(int i = 0; i < 2; i++) {
			SpriteRenderer r = hLines[i].GetComponent<SpriteRenderer>();
			Color c = r.color;
			c.a = alpha;
			r.color = c;
		}
		for(int i = 0; i < 2; i++) {
			SpriteRenderer r = vLines[i].GetComponent<SpriteRenderer>();
			Color c = r.color;
			c.a = alpha;
			r.color = c;
		}
	}

	IEnumerator FadeOutMatch(float time) {
		float maxTime = time;
		while(time > 0) {
			time = Mathf.Max(time - Time.deltaTime, 0);
			// Alpha follows sin(pi/2 × remaining/total): 1 at the start, about 0.71 halfway, 0 at
			// the end.
			float alpha = Mathf.Sin((Mathf.PI / 2f) * time / maxTime);
			setMatchAlpha(alpha);
			yield return null;
		}
		clearMatches();
	}

	void fail() {
		// _gameOver makes fail and win fire once per level; prepareLevel resets it.
		if(_gameOver) return;
		_gameOver = true;
	    GameGlobals.Instance.PlaySound("fail");
		clearHighlights();
		clearHintHighlights();
		playController.showFailDialog();
	}

	void win() {
		if(_gameOver) return;
		_gameOver = true;
		
        GameGlobals.Instance.PlaySound("win");
		int level = GameGlobals.Instance.CurrentLevel;
		int levelScore = _score;
		// Example for level index 2 with 12 matches (1200), 37.6 s left and 3 combos: time 37 ×
		// 100 = 3700, level 500 + 2 × 250 = 1000, combo 300, total 6200.
		int timeBonus = (((int)_levelTime)  * TIME_BONUS_PER_SEC);
		int levelBonus = (LEVEL_BONUS_BASE + level * LEVEL_BONUS_PER_LEVEL);
		int comboBonus = (_comboCount * COMBO_BONUS_PER_COMBO);
		int totalScore = (levelScore + timeBonus + levelBonus + comboBonus);
		var saveGameData = GameGlobals.Instance.SaveGame.SaveGameData;
		// Only a higher total is stored. Beating the last level when its stored score is still
		// zero also sets the congratulations flag.
		if (totalScore > saveGameData.levelHiScore[level])
		{
		    if (saveGameData.levelHiScore[level] == 0 &&
		        level == saveGameData.levelHiScore.Length - 1)
		    {
		        GameGlobals.Instance.ShowCongrats = true;
		    }
    	    
		    saveGameData.levelHiScore[level] = totalScore;
		}
		// MovePlayer and the save happen on every win, whether or not a high score was set.
		GameGlobals.Instance.MovePlayer = true;
		
    	GameGlobals.Instance.SaveGame.Save(true);
    	
		playController.showWinDialog(levelScore, timeBonus, levelBonus, comboBonus);
 	}
	
	void clearScore() {
		_score = 0;
		_comboCount = 0;
		_comboInfoCount = 0;
		// Score shows as five zero-padded digits, such as 00000 or 01200.
		guiPanel.score.SetText(0.ToString().PadLeft(5, '0'));
	}
	
	bool addScore() {
		// Each match adds 100. A match within COMBO_TIME seconds of the previous one counts toward
		// the combo bonus and extends the on-screen chain; otherwise the chain resets. A
		// _lastMatchTime of zero, set at level start or by a bomb, means the next match cannot
		// combo. Returns whether this match was a combo.
		_score += SCORE_PER_MATCH;
		bool combo = false;
	    GameGlobals.Instance.PlaySound("match");
		float currTime = Time.time;
		if(_lastMatchTime > 0 && currTime - _lastMatchTime < COMBO_TIME) {
			_comboCount++;
			_comboInfoCount++;
			combo = true;
		}
		else _comboInfoCount = 0;
		_lastMatchTime = currTime;
		guiPanel.score.SetText(_score.ToString().PadLeft(5, '0'));
		return combo;
	}

	private void restartLevel()
	{
	    // Destroys the remaining tiles before prepareLevel creates a fresh set.
	    for (int i = 0; i < _tiles.Count; i++)
	    {
	        Destroy(_tiles[i].gameObject);
	    }
	    _tiles.Clear();
	    
	    prepareLevel(LevelDefs.levelDefs[GameGlobals.Instance.CurrentLevel]);
	}

	/////public/////
	public void onRestart() {
        // Hides all tiles now and reloads after 0.75 s, the hide animation's length; restartLevel
        // is called by name through Invoke.
        clearHighlights();
        clearHintHighlights();
        _restartRunning = true;
        for (int i = 0; i < _tiles.Count; i++) {
            _tiles[i].Hide(0);
        }
        Invoke("restartLevel", 0.75F); //animation lenght
	}
    
	public void onHintButton() {
		// Ignored while paused or while a hint is already shown.
		if(_state == eState.PAUSED || _hintOn) return;
		if(_levelHints > 0) {
			_levelHints--;
			guiPanel.bonusHint.SetText(_levelHints.ToString());
			guiPanel.bonusHint.Image.color = new Color(1,1,1, 0.5f);
            GameGlobals.Instance.PlaySound("hint");
			// Takes the first connectable pair. prepareLevel, clearPair and reshuffle run
			// garantSolution, which keeps one available.
			nextMatch();
			for(int i = 0; i < 2; i++) {
				Tile tile = _nextMatch[i];
                HintHighlight hi = hintHighlights[i];
                tile.HintHighlight = hi;
                // hi.Tile is what clearPair checks to drop the markers when a hinted tile goes.
                hi.Tile = tile;
                Vector3 pos = getTileCenter(tile);
                hi.transform.position = pos;
                hi.gameObject.SetActive(true);
			}
			
			_hintOn = true;
			// Update counts this down and hides the markers after five seconds.
			_hintTime = HINT_TIME;
		}
	}

	public void onBombButton() {
		if(_state == eState.PAUSED) return;
		if(_levelBombs > 0) {
			_levelBombs--;
			guiPanel.bonusBomb.SetText(_levelBombs.ToString());
            GameGlobals.Instance.PlaySound("bomb");
			// Resetting the match time stops the next match from extending a combo.
			_lastMatchTime = 0;
			// Removes a random equal-value pair with no route and no score, but still through
			// clearPair, so the win and dead-board checks apply.
			randomPair();
			if(_nextMatch[0] != null)
			{
				for(int i = 0; i < 2; i++)
				{
					Tile tile = _nextMatch[i];
					Explosion bombExRef = explosions[i];
					bombExRef.transform.position = getTileCenter(tile);
					bombExRef.Explode();
				}
				clearPair(_nextMatch[0], _nextMatch[1]);
			}
		}
	}

	public void onShuffleButton() {
		if(_state == eState.PAUSED) return;
		if(_levelShuffle > 0) {
			// Pausing stops the clock during the shuffle. Tiles hide with staggered delays, and
			// afterReshuffle runs one second later.
			_shuffleRunning = true;
			clearHighlights();
			clearHintHighlights();
			_levelShuffle--;
			guiPanel.bonusShuffle.SetText(_levelShuffle.ToString());
            GameGlobals.Instance.PlaySound("shuffle");
			setPause(true);
            for (int i = 0; i < _tiles.Count; i++) {
			    _tiles[i].Hide(UnityEngine.Random.Range(0f, 0.5f));
			}

			Invoke("afterReshuffle", 1f);
		}
	}

	void afterReshuffle() {
	    reshuffle();
	    
	    for (int i = 0; i < _tiles.Count; i++)
        {
		    _tiles[i].Show(UnityEngine.Random.Range(0f, 0.5f));
        }

		setPause(false);
		
		_shuffleRunning = false;
	}
	
	void reshuffle() {
		// Swaps as many random pairs as there are tiles, and a tile may swap with itself;
		// garantSolution then makes sure a clearing order exists.
		for(int count = 0; count < _tiles.Count; count++) {
		    Tile t1 = _tiles[UnityEngine.Random.Range(0, _tiles.Count)];
		    Tile t2 = _tiles[UnityEngine.Random.Range(0, _tiles.Count)];
			swapTiles(t1, t2);
		}
		garantSolution();
	}

	public void setPause(bool aPause) {
		// Pausing stops the clock, input, idle animations and the bonus buttons.
		_state = aPause ? eState.PAUSED : eState.RUNNING;
	}
}
