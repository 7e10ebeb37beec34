/*
 * Plain data holder for a level: its type string, matchable count, set count, and whether pieces
 * spin at random rates.
 */
using UnityEngine;

public class Level { 
  public string levelType;
  public int numberOfMatchables;
  public int numberOfSets;
  public bool randomRotate;

  public Level(string parLevelType, int parNumberOfMatchables, int parNumberOfSets, bool parRandomRotate) {
    levelType = parLevelType;
    numberOfMatchables = parNumberOfMatchables;
    numberOfSets = parNumberOfSets;
    randomRotate = parRandomRotate;
  }

}
