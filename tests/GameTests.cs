/*
 * Plays the whole game through Host, as the runner does, and checks GameLoop's public fields and
 * the tags and positions of objects. Each test's constructor resets Host, builds the scene and
 * runs one frame so that GameLoop.Start has run. The tests then drive the game with clicks, drags,
 * touches and timed waits. The helpers wait for a wave's pair to land (pair), click it and wait
 * for the store (matchPair), or advance whole levels (playToLevel). Host keeps its scene in static
 * fields, so parallel test runs are turned off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene through GameScene and plays it through the host loop, as the runner does.
public class GameTests {
  readonly GameLoop game;

  /// <summary>
  /// Host.Reset clears the scene left by the previous test; the single Frame runs GameLoop.Start,
  /// which loads the art and shows the start screen, while the new characters get their own Start
  /// on the next frame.
  /// </summary>
  public GameTests() {
    Host.Reset();
    GameScene.build();
    Host.Frame();
    game = Camera.main.GetComponent<GameLoop>();
  }

  static GameObject[] tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
  /// <summary>
  /// First live object with the name, in creation order; throws when there is none.
  /// </summary>
  static GameObject named(string name) { return Host.objects.First(o => o.name == name); }
  /// <summary>
  /// Presses the collider nearest the camera at the object's centre, which need not be this object.
  /// </summary>
  static void click(GameObject obj) { Host.Click(obj.transform.position); }
  static Sprite spriteOf(GameObject obj) { return obj.GetComponent<SpriteRenderer>().sprite; }

  // The wave's pair once it has landed, the first of it clear of the buttons and the storage column.
  static GameObject[] pair() {
    // Up to 600 frames, ten seconds at the host's 1/60 s frame. Only items tagged matchable count,
    // so ones still arriving are skipped; pair[0] is the one nearest x = 0, and it must lie within
    // 6.5 so a click on it hits neither the buttons at x 8 nor the storage column at -7.5.
    for (int frame = 0; frame < 600; frame++) {
      GameObject[] pair = tagged("matchable").Where(o => o.GetComponent<MatchableObject>().correctSet).OrderBy(o => System.Math.Abs(o.transform.position.x)).ToArray();
      if (pair.Length == 2 && System.Math.Abs(pair[0].transform.position.x) < 6.5f) {
        return pair;
      }
      Host.Frame();
    }
    throw new Xunit.Sdk.XunitException("no pair to click");
  }

  // Clicks the wave's pair and waits until one of it is stored.
  GameObject matchPair() {
    // The item nearest the centre is clicked; it is the one that goes to the store.
    GameObject clicked = pair()[0];
    int filled = game.storageGridFillCount, level = game.levelNo;
    click(clicked);
    // At most two seconds; stops as soon as the fill count or the level moves.
    for (int frame = 0; frame < 120 && game.storageGridFillCount == filled && game.levelNo == level; frame++) {
      Host.Frame();
    }
    return clicked;
  }

  void assertBackOnTheStartScreen() {
    Assert.Equal("StartScreen", game.currentGameState);
    Assert.Empty(tagged("matchable"));
    Assert.Equal(3, tagged("startScreenCharacter").Length);
  }

  void playToLevel(int levelNo) {
    while (game.levelNo < levelNo) {
      matchPair();
      // The level ends on the frame after its last slot fills.
      Host.Frame();
    }
  }

  [Fact]
  public void startScreenShowsCharactersThatPopUpAndDriftingSprites() {
    // Three seconds is 180 frames, time for about ten drifting sprites at one per 0.3 s.
    Host.Wait(3);
    Assert.Equal("StartScreen", game.currentGameState);
    GameObject[] characters = tagged("startScreenCharacter");
    Assert.Equal(3, characters.Length);
    Assert.All(characters, c => Assert.Equal(-3f, c.transform.position.y, 3));
    Assert.Contains(tagged("startScreenSprite"), s => s.transform.position.magnitude > 1);
    click(characters[1]);
    Host.Wait(.5f);
    Assert.Equal(-7f, characters[1].transform.position.y, 3);
  }

  [Fact]
  public void theClassicButtonStartsTheFirstLevel() {
    click(named("Classic button"));
    Assert.Equal("Playing", game.currentGameState);
    Assert.Equal("Classic", game.gameType);
    Assert.Equal(1, game.levelNo);
    Assert.Empty(tagged("startScreenCharacter"));
    // Level 1 is Circular with 7 items, counted whether or not they have landed.
    Assert.Equal(7, tagged("incoming").Length + tagged("matchable").Length);
    Host.Wait(1);
    Assert.Empty(tagged("startScreenSprite"));
  }

  [Fact]
  public void aTouchOnTheZenButtonStartsAZenGame() {
    Host.Touch(named("Zen button").transform.position);
    Assert.Equal("Playing", game.currentGameState);
    Assert.Equal("Zen", game.gameType);
  }

  [Fact]
  public void levelsFollowTheTableEachWaveThroughItsOwnClassAndRepeat() {
    click(named("Classic button"));
    List<string> levels = new List<string>();
    // Covers levels 1 to 6 so the wrap shows: level 6 maps to (6 - 1) % 5 = 0.
    while (game.levelNo <= 6) {
      pair();
      GameObject[] items = tagged("matchable");
      Component wave = game.thisLevel.levelType switch {
        "Circular" => game.GetComponent<CircularWave>(),
        "VerticalLines" => game.GetComponent<VerticalLinesWave>(),
        "SeparateCircles" => game.GetComponent<SeparateCirclesWave>(),
        "Spiral" => game.GetComponent<SpiralWave>(),
        _ => pair()[0].GetComponent<TreadmillMotion>()
      };
      Assert.True(wave);
      // Distinct sprites but for the one pair.
      Assert.Equal(game.numberPerSet, items.Length);
      // 7 items, for example, give 6 distinct sprites.
      Assert.Equal(game.numberPerSet - 1, items.Select(spriteOf).Distinct().Count());
      levels.Add(game.thisLevel.levelType + " " + game.numberPerSet + " " + game.numberOfSlotsInThisLevel);
      playToLevel(game.levelNo + 1);
    }
    Assert.Equal(new[] { "Circular 7 3", "VerticalLines 8 4", "SeparateCircles 9 5", "Spiral 10 6", "Treadmill 8 8", "Circular 7 3" }, levels);
  }

  [Fact]
  public void aTreadmillWaveScrollsTwoRowsWithOnePair() {
    click(named("Classic button"));
    playToLevel(5);
    pair();
    GameObject[] items = tagged("matchable");
    Assert.Equal(8, items.Length);
    // createTreadmillWave splits 8 items into two rows of 4.
    Assert.Equal(new[] { -2f, 2f }, items.Select(i => i.transform.position.y).Distinct().OrderBy(y => y));
    Assert.All(items.GroupBy(i => i.transform.position.y), row => Assert.Single(row.Select(i => i.GetComponent<TreadmillMotion>().speed).Distinct()));
    Assert.Equal(2, items.Count(i => i.GetComponent<MatchableObject>().correctSet));
    // The pair's shared sprite leaves 7 distinct among 8.
    Assert.Equal(7, items.Select(spriteOf).Distinct().Count());
    float[] x = items.Select(i => i.transform.position.x).ToArray();
    Host.Wait(1);
    Assert.All(items.Zip(x), i => Assert.NotEqual(i.Second, i.First.transform.position.x));
    Host.Wait(5);
    Assert.All(items, i => Assert.InRange(i.transform.position.x, -8f, 8f));
    GameObject stored = matchPair();
    Assert.Equal(stored, game.listOfMatchesMade.Single());
  }

  [Fact]
  public void clickingThePairStoresOneItemAndStartsTheNextWave() {
    click(named("Classic button"));
    GameObject[] pair = GameTests.pair();
    click(pair[0]);
    Assert.Equal("movingToStore", pair[0].tag);
    Assert.True(pair[1].GetComponent<MatchableObject>().secondMatchThrowAway);
    Assert.Empty(tagged("matchable"));
    // 7 items less the 2 of the pair, which were retagged movingToStore before killWave ran.
    Assert.Equal(5, tagged("outgoing").Length);
    Assert.True(Camera.main.GetComponent<LineRenderer>().enabled);
    Host.Wait(1);
    Assert.Equal(pair[0], game.listOfMatchesMade.Single());
    Assert.Equal("storedMatchable", pair[0].tag);
    // A destroyed object converts to false.
    Assert.False(pair[1]);
    Assert.Equal(1, game.storageGridFillCount);
    Assert.Equal(7, tagged("matchable").Length);
  }

  [Fact]
  public void aWrongClickFiresACloseLaserAndTakesTimeOffTheWave() {
    // Taken before the click, so waiting until waveStart + 9 gives the wave under 9 s of
    // countdown; only the 2 s penalty, which leaves 8, can have run the 10 s timer out.
    float waveStart = Time.time;
    click(named("Classic button"));
    pair();
    GameObject wrong = tagged("matchable").First(o => !o.GetComponent<MatchableObject>().correctSet);
    click(wrong);
    Assert.Equal("matchable", wrong.tag);
    Assert.True(named("Close laser").GetComponent<LineRenderer>().enabled);
    Host.Wait(waveStart + 9 - Time.time);
    Assert.True(game.timerRanOutSoWeAreShowingMatches);
  }

  [Fact]
  public void whenTimeRunsOutThePairIsHighlightedThenTheGameIsOver() {
    click(named("Classic button"));
    GameObject[] pair = GameTests.pair();
    // The countdown began at the click, so the frames spent in pair() count toward the 10 s; this
    // timing holds only while landing takes under a second.
    Host.Wait(9);
    Assert.False(game.timerRanOutSoWeAreShowingMatches);
    Host.Wait(1);
    Assert.True(game.timerRanOutSoWeAreShowingMatches);
    Assert.Equal(pair.OrderBy(p => p.name), Host.objects.Where(o => o.name == "Highlight").Select(h => h.transform.parent.gameObject).OrderBy(p => p.name));
    // 2.1 s passes the 2 s showMatchesTime.
    Host.Wait(2.1f);
    Assert.True(game.isDead);
    assertBackOnTheStartScreen();
  }

  [Fact]
  public void storedItemsAreNudgedAndTheLastSlotStartsTheNextLevel() {
    click(named("Classic button"));
    GameObject first = matchPair();
    Assert.Equal(game.storageGridArray[0].transform.position.y + .1f, first.transform.position.y, 3);
    matchPair();
    Assert.False(game.endingLevel);
    GameObject last = matchPair();
    Assert.Equal(game.storageGridArray[2].transform.position.y - .1f, last.transform.position.y, 3);
    Assert.True(game.endingLevel);
    Host.Frame();
    Assert.Equal(2, game.levelNo);
    Assert.False(first);
    Assert.Empty(game.listOfMatchesMade);
    // Level 2 has 4 slots plus the top entry.
    Assert.Equal(5, game.storageGridArray.Length);
  }

  [Fact]
  public void theStorageColumnStandsWhereDragExpectsAndScrollsWithinItsBounds() {
    click(named("Classic button"));
    // startLevel's layout for 3 slots: -4.58, then 1.5 higher for each slot, with the top entry at
    // -0.08.
    Assert.Equal(new[] { -4.58f, -3.08f, -1.58f, -.08f }, game.storageGridArray.Select(s => (float)System.Math.Round(s.transform.position.y, 3)));
    Assert.All(game.storageGridArray, s => Assert.Equal("storageUnit", s.tag));
    playToLevel(5);
    pair();
    Transform bottom = game.storageGridArray[0].transform, top = game.storageGridArray[7].transform;
    // Level 5 has 8 slots; slot 7 sits at -4.58 + 1.5 + 6 × 1.5 = 5.92.
    Assert.Equal(5.92f, top.position.y, 3);
    Host.Drag(bottom.position, bottom.position + new Vector3(0, 3, 0));
    Assert.Equal(-4.58f + .215f, bottom.position.y, 3);
    Host.Drag(bottom.position, bottom.position - new Vector3(0, 10, 0));
    // A long downward drag stops (8 - 5.1) × 1.5 = 4.35 below the rest position, and the top moves
    // by the same amount.
    Assert.Equal(-4.58f - (8 - 5.1f) * 1.5f, bottom.position.y, 3);
    Assert.Equal(5.92f - (8 - 5.1f) * 1.5f, top.position.y, 3);
  }

  // Matches pairs until a stored item's count of on-screen items that share its sprite passes the test.
  MatchableObject storedItemWhere(System.Func<int, bool> possibleSupermatches) {
    MatchableObject stored = null;
    // At most 40 waves; the 0.6 s wait gives the matched item time to reach its slot before the
    // counts are read.
    for (int wave = 0; wave < 40 && !stored; wave++) {
      matchPair();
      Host.Wait(.6f);
      stored = game.listOfMatchesMade.Select(m => m.GetComponent<MatchableObject>()).FirstOrDefault(m => possibleSupermatches(m.PossibleSupermatchCount));
    }
    return stored;
  }

  [Fact]
  public void aStoredItemPulsesWhileItsSpriteIsOnScreenAndStopsWhenNoneIs() {
    click(named("Classic button"));
    MatchableObject pulsing = storedItemWhere(count => count > 0);
    Assert.Equal(tagged("matchable").Count(o => spriteOf(o) == spriteOf(pulsing.gameObject)), pulsing.PossibleSupermatchCount);
    Vector3 scale = pulsing.transform.localScale;
    Host.Frame();
    Assert.NotEqual(scale, pulsing.transform.localScale);
    // Clicking the new pair runs killWave, which leaves no matchable items, so the count drops to
    // 0 and StopPulsating runs.
    click(pair()[0]);
    Assert.Equal(0, pulsing.PossibleSupermatchCount);
    Assert.Equal(.5f, pulsing.transform.localScale.x);
  }

  [Fact]
  public void aTapOnTheSlotOfAPulsingItemBurstsItsMatches() {
    click(named("Classic button"));
    MatchableObject pulsing = storedItemWhere(count => count > 0);
    GameObject[] matches = tagged("matchable").Where(o => spriteOf(o) == spriteOf(pulsing.gameObject)).ToArray();
    click(game.storageGridArray[pulsing.storedInSlotNo]);
    Assert.All(matches, m => Assert.Equal("superMatched", m.tag));
    Assert.True(named("TEXT OBJECT"));
    // Its matches were retagged superMatched, so none of them count any more.
    Assert.Equal(0, pulsing.PossibleSupermatchCount);
  }

  [Fact]
  public void aTapOnAnEmptySlotOrOnAStoredItemWithNoMatchOnScreenDoesNothing() {
    click(named("Classic button"));
    GameObject stored = storedItemWhere(count => count == 0).gameObject;
    // Index listOfMatchesMade.Count is the first empty slot, which dragProbablyASupermatchClick
    // ignores.
    click(game.storageGridArray[game.listOfMatchesMade.Count]);
    click(game.storageGridArray[game.listOfMatchesMade.IndexOf(stored)]);
    Assert.Empty(tagged("superMatched"));
    // The wave is untouched, with still numberPerSet items in play.
    Assert.Equal(game.numberPerSet, tagged("matchable").Length);
  }

  [Fact]
  public void pauseFreezesTheWaveResumeGoesOnAndQuitShowsTheStartScreen() {
    click(named("Classic button"));
    pair();
    GameObject item = tagged("matchable").OrderBy(o => o.transform.position.magnitude).Last();
    click(named("Pause button"));
    Assert.True(game.gamePaused);
    Vector3 at = item.transform.position;
    Host.Wait(1);
    // Vector3 equality is approximate, within 1e-5.
    Assert.Equal(at, item.transform.position);
    click(named("Resume button"));
    Assert.False(game.gamePaused);
    Host.Wait(.5f);
    Assert.NotEqual(at, item.transform.position);
    click(named("Pause button"));
    click(named("Quit button"));
    Assert.False(game.gamePaused);
    assertBackOnTheStartScreen();
  }

  [Fact]
  public void buttonsActOnlyInTheirOwnState() {
    click(named("Pause button"));
    Assert.False(game.gamePaused);
    click(named("Classic button"));
    matchPair();
    // Resume and quit while not paused, and Zen while playing, must all be ignored, leaving the
    // Classic game with its one filled slot.
    click(named("Resume button"));
    click(named("Quit button"));
    click(named("Zen button"));
    Assert.Equal("Playing", game.currentGameState);
    Assert.Equal("Classic", game.gameType);
    Assert.Equal(1, game.storageGridFillCount);
  }

  [Fact]
  public void clicksOnItemsAreIgnoredWhilePausedDeadOrShowingMatches() {
    click(named("Classic button"));
    GameObject item = pair()[0];
    click(named("Pause button"));
    click(item);
    click(named("Resume button"));
    // isDead is set by hand so that this check is tested alone.
    game.isDead = true;
    click(item);
    game.isDead = false;
    Assert.Equal("matchable", item.tag);
    // Ten seconds runs the wave's timer out.
    Host.Wait(10);
    Assert.True(game.timerRanOutSoWeAreShowingMatches);
    click(item);
    Assert.Equal("matchable", item.tag);
  }

  [Fact]
  public void theOnScreenLogShowsTheGamesReportsNewestFirst() {
    click(named("Classic button"));
    // Single: one text area is drawn per frame. Reports appear newest first, so the level line
    // comes before the game-start line.
    Assert.StartsWith("CIRCLE LEVEL\nLevel 1 started: Circular, 3 slots\nGame started: Classic\n", GUI.drawnText.Single());
  }

  [Fact]
  public void verticalLinesKeepTheirDirectionsAfterAnItemLeaves() {
    click(named("Classic button"));
    playToLevel(2);
    pair();
    GameObject[] items = tagged("matchable");
    // Retagging takes item 0 out of the matchable set without destroying it.
    items.First(i => i.name.EndsWith(" no 0")).tag = "superMatched";
    items = tagged("matchable");
    float[] y = items.Select(i => i.transform.position.y).ToArray();
    Host.Frame();
    for (int i = 0; i < items.Length; i++) {
      // Lines at x -1 and 3 move up, at 1 and -3 down; a wrap around the line's height is undone.
      float moved = items[i].transform.position.y - y[i];
      // For example, a move of 12.9 wraps to 12.9 - 13 = -0.1, a downward step.
      moved -= 13 * (float)System.Math.Round(moved / 13);
      float x = items[i].transform.position.x;
      Assert.Equal(x == -1 || x == 3 ? 1 : -1, System.Math.Sign(moved));
    }
  }
}
