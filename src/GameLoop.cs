/*
 * Runs the game as a small state machine on currentGameState, advanced each frame by Update. On
 * the start screen it spawns drifting sprites; while playing it counts down the current wave, ends
 * levels and updates which stored items could supermatch. Start loads the art once and opens the
 * start screen, startGame moves to play, and startLevel lays out the storage column and calls
 * startWave. Each wave leaves a killWave delegate that later calls use to clear it. The public
 * methods are the entry points for other scripts, and much of the state passes between them
 * through object tags such as matchable, movingToStore and outgoing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's controller on the main camera: the start screen, the levels and their waves, the
/// storage column, the wave timer, supermatches, pause and quit.
/// </summary>
public class GameLoop : MonoBehaviour {
  public string gameType = "";
  /// <summary>
  /// Starts at 1 in startGame and rises by one per finished level; it picks the entry of levels, so
  /// level 6 plays the first entry again.
  /// </summary>
  public int levelNo;
  /// <summary>
  /// While true, Update skips all play, which freezes the wave timer and level changes; quitGame
  /// clears it so a new game does not start paused.
  /// </summary>
  public bool gamePaused;
  public Level thisLevel;
  /// <summary>
  /// Slots filled in the current level, reset by startLevel; fillStorageSlot starts a new wave only
  /// while this is below numberOfSlotsInThisLevel.
  /// </summary>
  public int storageGridFillCount;
  public int numberOfSlotsInThisLevel;
  public bool storageGridJustScrolled;
  /// <summary>
  /// Layout used by startLevel: slot 0 sits at this y, the next an item height higher, and each
  /// later one a cap height higher.
  /// </summary>
  public float yPositionOfStorageUnit = -4.58f;
  public float storageItemHeight = 1.5f;
  public float storageCapHeight = 1.5f;
  /// <summary>
  /// Set at game over and cleared only by startGame.
  /// </summary>
  public bool isDead;
  /// <summary>
  /// True from the moment the wave timer runs out until Update sends the game back to the start
  /// screen showMatchesTime seconds later.
  /// </summary>
  public bool timerRanOutSoWeAreShowingMatches;
  /// <summary>
  /// Items in each wave, copied from the level; also the number of distinct sprites startWave
  /// draws.
  /// </summary>
  public int numberPerSet;
  /// <summary>
  /// The items stored in this level, replaced by a new list per level; dragProbablyASupermatchClick
  /// indexes it by slot number, so entry i is taken as the item in slot i.
  /// </summary>
  public List<GameObject> listOfMatchesMade = new List<GameObject>();
  public GameObject[] storageGridArray;
  public GameObject storageUnitHolder;
  /// <summary>
  /// Nothing in this class sets it true; when it is true, the next unpaused Update clears the
  /// items, advances levelNo and starts the next level.
  /// </summary>
  public bool endingLevel;
  public bool showingRemoveAdsPanel;
  /// <summary>
  /// This class sets it only to StartScreen or Playing, and other scripts compare it as a string.
  /// </summary>
  public string currentGameState = "";

  // Taken in turn by levelNo and repeated after the last; the waves get faster with levelNo.
  private Level[] levels = {
    new Level("Circular", 7, 3, false),
    new Level("VerticalLines", 8, 4, false),
    new Level("SeparateCircles", 9, 5, true),
    new Level("Spiral", 10, 6, true),
    new Level("Treadmill", 8, 8, false)
  };
  /// <summary>
  /// Seconds a wave waits for its pair before the matches are shown and the game ends.
  /// </summary>
  private float waveTime = 10f;
  /// <summary>
  /// Seconds cut from the countdown by each wrong click.
  /// </summary>
  private float wrongClickPenalty = 2f;
  /// <summary>
  /// How long the pair stays highlighted after time runs out, and also the delay before the return
  /// to the start screen.
  /// </summary>
  private float showMatchesTime = 2f;
  private float storageColumnX = -7.5f;

  /// <summary>
  /// All sprites under Resources/Matchables; startWave draws each wave's distinct sprites from this
  /// list.
  /// </summary>
  private List<Sprite> matchableSprites;
  private Sprite characterSprite;
  private Sprite superMatchSprite;
  private Sprite highlightSprite;
  /// <summary>
  /// Set by each startWave, either to the wave component's KillWave or, for treadmills, to a
  /// delegate that retags the items outgoing; it stays null until the first wave, which
  /// showStartScreen checks.
  /// </summary>
  private System.Action killWave;
  /// <summary>
  /// True from startWave until the pair is clicked or time runs out; the countdown runs only while
  /// it holds.
  /// </summary>
  private bool waitingForMatch;
  private float waveTimeLeft;
  private float showingMatchesUntil;
  /// <summary>
  /// Starts at 0, so the first drifting sprite appears on the first Update.
  /// </summary>
  private float nextStartScreenSpriteTime;

  /// <summary>
  /// The art is loaded before the start screen opens, since Update and every wave read these
  /// sprites.
  /// </summary>
  void Start() {
    matchableSprites = new List<Sprite>(Resources.LoadAll<Sprite>("Matchables"));
    characterSprite = Resources.Load<Sprite>("Character");
    superMatchSprite = Resources.Load<Sprite>("Supermatch");
    highlightSprite = Resources.Load<Sprite>("Highlight");
    showStartScreen();
  }

  void Update() {
    // One drifting sprite every 0.3 seconds while the start screen is up; startGame sends them off
    // through startZoom.
    if (currentGameState == "StartScreen" && Time.time > nextStartScreenSpriteTime) {
      GameObject drifter = newSprite("Start screen sprite", matchableSprites[Random.Range(0, matchableSprites.Count)], Vector3.zero);
      drifter.tag = "startScreenSprite";
      drifter.AddComponent<StartScreenSprite>().Setup(Random.Range(0f, 360f));
      nextStartScreenSpriteTime = Time.time + .3f;
    }
    if (currentGameState == "Playing" && !gamePaused) {
      if (endingLevel) {
        endingLevel = false;
        GlobalFunctions.KillAllItems();
        levelNo++;
        startLevel();
      }
      // The wave's countdown runs only while its pair waits to be matched.
      if (waitingForMatch) {
        waveTimeLeft -= Time.deltaTime;
        // At or below zero, so a wrong-click penalty that overshoots still ends the wave: 1.5 s
        // left less a 2 s penalty gives -0.5, and the matches show on the next frame. showMatches
        // clears waitingForMatch, so this fires once.
        if (waveTimeLeft <= 0) {
          showMatches();
        }
      }
      // Game over after the highlights have shown; showStartScreen clears the flag, so this runs
      // once.
      if (timerRanOutSoWeAreShowingMatches && Time.time > showingMatchesUntil) {
        Debug.Log("Game over at level " + levelNo);
        isDead = true;
        showStartScreen();
      }
      // Runs on every playing frame, so stored items start and stop pulsing as on-screen sprites
      // come and go.
      countPossibleSupermatches();
    }
  }

  /// <summary>
  /// Clears the start screen, then sets levelNo to 1 before startLevel reads it.
  /// </summary>
  public void startGame(string type) {
    gameType = type;
    isDead = false;
    foreach (GameObject go in GameObject.FindGameObjectsWithTag("startScreenSprite")) {
      go.GetComponent<StartScreenSprite>().startZoom();
    }
    foreach (GameObject go in GameObject.FindGameObjectsWithTag("startScreenCharacter")) {
      Destroy(go);
    }
    currentGameState = "Playing";
    levelNo = 1;
    Debug.Log("Game started: " + gameType);
    startLevel();
  }

  public void pause() {
    gamePaused = true;
    Debug.Log("Game paused");
  }

  public void unPause() {
    gamePaused = false;
    Debug.Log("Game resumed");
  }

  /// <summary>
  /// Clears the pause first, because Update skips all play while paused and the flag would
  /// otherwise carry into the next game.
  /// </summary>
  public void quitGame() {
    gamePaused = false;
    Debug.Log("Game quit at level " + levelNo);
    showStartScreen();
  }

  /// <summary>
  /// Both pair items are retagged movingToStore before killWave runs, so a clear that retags every
  /// matchable item as outgoing leaves the pair alone; only the clicked item keeps
  /// secondMatchThrowAway false. Clearing waitingForMatch stops the countdown until startWave runs
  /// again.
  /// </summary>
  public void RightOneClicked(GameObject clicked) {
    Debug.Log("Match: " + clicked.name);
    waitingForMatch = false;
    foreach (GameObject go in GameObject.FindGameObjectsWithTag("matchable")) {
      MatchableObject matchable = go.GetComponent<MatchableObject>();
      if (matchable.correctSet) {
        go.tag = "movingToStore";
        matchable.secondMatchThrowAway = go != clicked;
        // A treadmill item leaves its row for the store.
        Destroy(go.GetComponent<TreadmillMotion>());
      }
    }
    killWave();
    new GameObject("Laser").AddComponent<Laser>().Fire(clicked.transform.position, .3f);
  }

  /// <summary>
  /// The wrong item keeps its tag and stays in play; only the countdown shrinks.
  /// </summary>
  public void WrongOneClicked(GameObject clicked) {
    Debug.Log("Wrong item clicked: " + clicked.name);
    new GameObject("Close laser").AddComponent<CloseLaser>().Fire(clicked.transform.position, .3f);
    waveTimeLeft -= wrongClickPenalty;
  }

  /// <summary>
  /// No wave starts here on the last slot, so the level waits for endingLevel: with 3 slots the
  /// counts 1 and 2 start new waves and 3 does not.
  /// </summary>
  public void fillStorageSlot(int slotNo) {
    storageGridFillCount++;
    Debug.Log("Slot " + slotNo + " filled, " + storageGridFillCount + " of " + numberOfSlotsInThisLevel);
    if (storageGridFillCount < numberOfSlotsInThisLevel) {
      startWave();
    }
  }

  /// <summary>
  /// matches holds the stored item and the on-screen items that share its sprite, and every one but
  /// the stored item is retagged superMatched. If one of them was part of the wave's pair, the wave
  /// is cleared and a fresh one started with a full timer.
  /// </summary>
  public void superMatch(GameObject stored, List<GameObject> matches) {
    Debug.Log("Supermatch: " + (matches.Count - 1) + " burst");
    bool pairBurst = false;
    foreach (GameObject go in matches) {
      if (go != stored) {
        go.tag = "superMatched";
        pairBurst = pairBurst || go.GetComponent<MatchableObject>().correctSet;
      }
    }
    newSprite("Supermatch text", superMatchSprite, Vector3.zero).AddComponent<TextFaderScript>();
    stored.GetComponent<MatchableObject>().StopPulsating();
    if (pairBurst) {
      killWave();
      startWave();
    }
  }

  // A short tap on a storage slot acts as a tap on the item stored there.
  public void dragProbablyASupermatchClick(int positionNumber) {
    // Positions at or beyond the stored count are empty slots and are ignored; otherwise the tap
    // goes on as an OnMouseDown message to the stored item.
    if (positionNumber < listOfMatchesMade.Count) {
      listOfMatchesMade[positionNumber].SendMessage("OnMouseDown");
    }
  }

  /// <summary>
  /// Also the path for game over and quit: it clears the wave, the items and anything still flying
  /// to the store, resets the timer flags and places three characters at x -4, 0 and 4, y -3.
  /// </summary>
  void showStartScreen() {
    if (killWave != null) {
      killWave();
    }
    GlobalFunctions.KillAllItems();
    foreach (GameObject go in GameObject.FindGameObjectsWithTag("movingToStore")) {
      Destroy(go);
    }
    waitingForMatch = false;
    timerRanOutSoWeAreShowingMatches = false;
    currentGameState = "StartScreen";
    for (int i = -1; i <= 1; i++) {
      GameObject character = newSprite("Start screen character", characterSprite, new Vector3(i * 4f, -3f, 0));
      character.tag = "startScreenCharacter";
      character.AddComponent<CircleCollider2D>().radius = 1f;
      character.AddComponent<StartScreenCharacter>();
    }
    Debug.Log("Start screen");
  }

  void startLevel() {
    // The table wraps: levelNo 6 gives (6 - 1) % 5 = 0, the first entry again.
    thisLevel = levels[(levelNo - 1) % levels.Length];
    numberPerSet = thisLevel.numberOfMatchables;
    numberOfSlotsInThisLevel = thisLevel.numberOfSets;
    storageGridFillCount = 0;
    listOfMatchesMade = new List<GameObject>();
    storageUnitHolder = new GameObject("Storage unit");
    storageUnitHolder.tag = "storageUnit";
    storageUnitHolder.transform.position = new Vector3(storageColumnX, 0, 0);
    // One entry more than the slots, as MatchableObject needs: an item still in flight when the last
    // slot fills aims at the top of the column for that frame.
    storageGridArray = new GameObject[numberOfSlotsInThisLevel + 1];
    // Runs to numberOfSlotsInThisLevel inclusive to fill the extra top entry, which gets no
    // collider or Drag and so cannot be tapped.
    for (int n = 0; n <= numberOfSlotsInThisLevel; n++) {
      GameObject slot = new GameObject(n < numberOfSlotsInThisLevel ? "Storage slot " + n : "Storage top");
      slot.tag = "storageUnit";
      if (n < numberOfSlotsInThisLevel) {
        slot.AddComponent<BoxCollider>();
        slot.AddComponent<Drag>().positionNumber = n;
      }
      slot.transform.parent = storageUnitHolder.transform;
      // Slot 0 at the bottom, slot 1 an item height above it, then a cap height for each slot, where
      // Drag expects them.
      float y = yPositionOfStorageUnit + (n > 0 ? storageItemHeight : 0) + (n > 1 ? storageCapHeight * (n - 1) : 0);
      slot.transform.position = new Vector3(storageColumnX, y, 0);
      storageGridArray[n] = slot;
    }
    Debug.Log("Level " + levelNo + " started: " + thisLevel.levelType + ", " + numberOfSlotsInThisLevel + " slots");
    startWave();
  }

  void startWave() {
    // A random selection of distinct sprites, one for each item of the wave.
    List<Sprite> pool = new List<Sprite>(matchableSprites);
    List<Sprite> bag = new List<Sprite>();
    // Each pick leaves the pool, so no sprite repeats; Matchables must hold at least numberPerSet
    // sprites, or the pool empties and indexing it throws.
    while (bag.Count < numberPerSet) {
      int pick = Random.Range(0, pool.Count);
      bag.Add(pool[pick]);
      pool.RemoveAt(pick);
    }
    switch (thisLevel.levelType) {
      case "Circular":
        CircularWave circularWave = gameObject.AddComponent<CircularWave>();
        circularWave.CreateWave(numberPerSet, bag);
        killWave = circularWave.KillWave;
        break;
      case "VerticalLines":
        VerticalLinesWave verticalLinesWave = gameObject.AddComponent<VerticalLinesWave>();
        verticalLinesWave.CreateWave(numberPerSet, bag);
        killWave = verticalLinesWave.KillWave;
        break;
      case "SeparateCircles":
        SeparateCirclesWave separateCirclesWave = gameObject.AddComponent<SeparateCirclesWave>();
        separateCirclesWave.CreateWave(numberPerSet, Random.Range(0, 4), bag);
        killWave = separateCirclesWave.KillWave;
        break;
      case "Spiral":
        SpiralWave spiralWave = gameObject.AddComponent<SpiralWave>();
        spiralWave.CreateWave(numberPerSet, Random.Range(0, 4), bag);
        killWave = spiralWave.KillWave;
        break;
      default:
        createTreadmillWave(bag);
        break;
    }
    // Every wave, including one started by a supermatch, gets the full waveTime.
    waveTimeLeft = waveTime;
    waitingForMatch = true;
  }

  // Treadmill levels have no wave class: two rows scroll across the screen, each at one speed.
  void createTreadmillWave(List<Sprite> bag) {
    // Rounds up so the first row takes any extra item: 8 items give rows of 4 and 4, and 7 give 4
    // and 3.
    int itemsPerRow = (numberPerSet + 1) / 2;
    GameObject[] items = new GameObject[numberPerSet];
    float rowSpeed = 0;
    for (int i = 0; i < numberPerSet; i++) {
      items[i] = new GameObject("Wave " + storageGridFillCount + " no " + i);
      items[i].AddComponent<MatchableObject>().setUp(bag[i]);
      TreadmillMotion motion = items[i].AddComponent<TreadmillMotion>();
      // Row i / itemsPerRow and column i % itemsPerRow: item 5 of 8 is row 1, column 1.
      motion.setPosition(i / itemsPerRow, itemsPerRow, i % itemsPerRow);
      // The first item of each row draws a speed and the rest of that row copy it, so a row moves
      // as one.
      if (i % itemsPerRow == 0) {
        rowSpeed = motion.getSpeed();
      }
      motion.speed = rowSpeed;
    }
    // Two distinct items share a sprite and form the wave's pair.
    int first = Random.Range(0, numberPerSet);
    // An offset from 1 to numberPerSet - 1 keeps second apart from first: with 8 items, first 6
    // and offset 5 give 11 % 8 = 3.
    int second = (first + Random.Range(1, numberPerSet)) % numberPerSet;
    // Overwriting the sprite drops bag[second] from the wave, leaving numberPerSet - 1 distinct
    // sprites.
    items[second].GetComponent<SpriteRenderer>().sprite = bag[first];
    items[first].GetComponent<MatchableObject>().correctSet = true;
    items[second].GetComponent<MatchableObject>().correctSet = true;
    // Only retags; no wave component is added to the camera for a treadmill wave.
    killWave = delegate {
      foreach (GameObject go in GameObject.FindGameObjectsWithTag("matchable")) {
        go.tag = "outgoing";
      }
    };
  }

  /// <summary>
  /// Each pair item gets a child highlight that lives showMatchesTime, the same span Update waits
  /// before ending the game.
  /// </summary>
  void showMatches() {
    Debug.Log("Time ran out at level " + levelNo);
    waitingForMatch = false;
    timerRanOutSoWeAreShowingMatches = true;
    showingMatchesUntil = Time.time + showMatchesTime;
    foreach (GameObject go in GameObject.FindGameObjectsWithTag("matchable")) {
      if (go.GetComponent<MatchableObject>().correctSet) {
        GameObject highlight = newSprite("Highlight", highlightSprite, go.transform.position);
        highlight.transform.parent = go.transform;
        highlight.AddComponent<Highlight>().timeBeforeDeath = showMatchesTime;
      }
    }
  }

  // A stored item pulses while on-screen items share its sprite, and stops when none do.
  void countPossibleSupermatches() {
    GameObject[] onScreen = GameObject.FindGameObjectsWithTag("matchable");
    foreach (GameObject stored in listOfMatchesMade) {
      MatchableObject storedMatchable = stored.GetComponent<MatchableObject>();
      Sprite storedSprite = stored.GetComponent<SpriteRenderer>().sprite;
      int count = 0;
      foreach (GameObject go in onScreen) {
        // Sprites are compared by reference, so only the same loaded Sprite object counts.
        if (go.GetComponent<SpriteRenderer>().sprite == storedSprite) {
          count++;
        }
      }
      // StopPulsating is called only on the change from some matches to none, not on every frame
      // with none.
      if (count == 0 && storedMatchable.PossibleSupermatchCount > 0) {
        storedMatchable.StopPulsating();
      }
      storedMatchable.PossibleSupermatchCount = count;
    }
  }

  GameObject newSprite(string name, Sprite sprite, Vector3 position) {
    GameObject go = new GameObject(name);
    go.AddComponent<SpriteRenderer>().sprite = sprite;
    go.transform.position = position;
    return go;
  }
}
