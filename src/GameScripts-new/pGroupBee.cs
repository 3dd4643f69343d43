/*
 * Runs endless bee waves and exposes itself through the static GB so bees can read waveNum. Each
 * wave runs genCount rounds. In a round, distinct pGenBee children are chosen at random to run bee
 * series in parallel. seriesEnded counts those series down, then schedules the next round, or a
 * new wave after 4 s. Static copies of the wave counters let a continued game resume the same
 * wave.
 */
using System.Collections.Generic;
using UnityEngine;

public class pGroupBee : pGroup {
  public static pGroupBee GB;
  //
  public int waveNum;
  //
  private int genNum;
  private int genCount;
  private float genPeriod0;
  private float genPeriod;
  //
  private int simultaneouslyNum;
  private int simultaneouslyCount;
  private int beeMin;
  private int beeMax;
  //
  private int maxDots;
  //
  private List<pGenBee> lGens = new List<pGenBee>();
  private List<int> lGenNums = new List<int>();
  /// <summary>
  /// Cycle counter: above 1, waves advance by 2 instead of 1.
  /// </summary>
  private int waveNumNum = 1;
  //
  private static int waveNum_last = 1;
  private static int waveNumNum_last = 1;

  //
  protected override void Start() {
    base.Start();
    //
    GB = this;
    //
    foreach(pGenBee g in GetComponentsInChildren<pGenBee>()) {
      lGens.Add(g);
    }
    //
    startWave();
  }
  //
  private void FixedUpdate() {
  }
  //
  private void startWave() {
    // Waves stop once the hero has no balloons left.
    if(pHead.HEAD && pHead.HEAD.balloonsCount == 0) {
      return;
    }
    //
    if(pGame.GAME && pGame.GAME.isContinue) {
      pGame.GAME.isContinue = false;
      waveNum = waveNum_last;
      waveNumNum = waveNumNum_last;
      //
    } else {
      // From 0 the first wave is 1. Counting 1..10 then 11 resets to 2 with waveNumNum 2; it then
      // steps 4, 6, 8, 10, 12 and resets to 4, and later resets are capped at 6.
      waveNum++;
      //
      if(waveNumNum > 1) {
        waveNum++;
      }
      //
      if(waveNum > 10) {
        waveNum = waveNumNum * 2;
        if(waveNum > 6) {
          waveNum = 6;
        }
        waveNumNum++;
      }
    }
    //
    waveNum_last = waveNum;
    waveNumNum_last = waveNumNum;
    //
    genNum = 0;
    genCount = 5;
    if(waveNum == 1) {
      genCount = 4;
    }
    genPeriod0 = 1.5f;
    //
    maxDots = 3;
    // Available generators: 3, then 7 from wave 2, then 9 from wave 3.
    if(waveNum >= 2) {
      maxDots += 4;
    }
    if(waveNum >= 3) {
      maxDots += 2;
    }
    // Parallel series: wave 4 gives 1 + floor(1.7) = 2 and wave 9 gives 1 + floor(2.55) = 3; wave
    // 1 is forced to 1.
    simultaneouslyCount = 1 + (int)(Mathf.Pow(waveNum, 0.5f) * 0.85f);
    if(waveNum == 1) {
      simultaneouslyCount = 1;
    }
    simultaneouslyNum = simultaneouslyCount;
    //
    beeMin = 1 + (int)(Mathf.Pow(waveNum, 0.5f) * 0.65f);
    // For wave 4, beeMin = 2 and beeMax = 5.
    beeMax = 1 + (int)(Mathf.Pow(waveNum, 0.5f) * 2f);
    //
    rand();
    //
    gen();
    //
    if(pGen.GEN && pGen.GEN.tInfoDebug) {
      pGen.GEN.tInfoDebug.text = "Wave " + waveNum;
    }
  }
  //
  private void rand() {
    genPeriod = genPeriod0 * (0.75f + Random.value * 0.5f);
  }
  //
  private void gen() {
    if(pHead.HEAD && pHead.HEAD.balloonsCount == 0) {
      return;
    }
    //
    genNum++;
    // Reset here because seriesEnded counts this down to detect the end of the round.
    simultaneouslyNum = simultaneouslyCount;
    //
    lGenNums.Clear();
    for(int i = 0; i < maxDots; i++) {
      lGenNums.Add(i);
    }
    //
    for(int i = 0; i < simultaneouslyNum; i++) {
      // Drawing without replacement means no generator runs two series in one round.
      int j = Random.Range(0, lGenNums.Count);
      int k = lGenNums[j];
      lGenNums.RemoveAt(j);
      //
      pGenBee gb = lGens[k];
      // Truncation keeps the result below beeMax; for wave 4 it is 2 to 4, and then tripled to 6
      // to 12.
      int beeCount = (int)(beeMin + (beeMax - beeMin) * Random.value);
      //
      beeCount *= 3;
      //
      float beePeriod0 = 1;
      //
      gb.genSeries(beeCount, beePeriod0);
    }
  }
  //
  public void seriesEnded(pGenBee genBee) {
    simultaneouslyNum--;
    //
    if(simultaneouslyNum == 0) {
      genEnded();
    }
  }
  //
  private void genEnded() {
    // After the last round the next wave starts in 4 s; otherwise the next round starts in 1.125
    // to 1.875 s.
    if(genNum >= genCount) {
      Invoke("startWave", 4f);
      return;
    }
    //
    rand();
    //
    Invoke("gen", genPeriod);
  }
}
