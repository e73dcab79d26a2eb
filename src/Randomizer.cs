/*
 * Returns integers from min to max inclusive from one fixed-seed generator.
 */
using System;

public class Randomizer {
  static Random randomGenerator = null;
  public static int getRandom(int min, int max) {
    if (randomGenerator == null) randomGenerator = new System.Random(143432);
    return min + randomGenerator.Next() % (max - min + 1);
  }
}
