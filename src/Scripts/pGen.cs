/*
 * Chooses and spawns obstacle groups from Resources during a run. initFirst must run first to
 * index every group prefab path by type folder and by difficulty. startGame resets the counters
 * and may spawn the opening groups; startGen or continueGen then arms a gen timer, and each gen
 * call instantiates nextGroup, picks the following group with getNextGroup and re-arms itself.
 * groupNum, nextGroup and continueGroup are shared between these steps, and continueGroup lets a
 * continued run resume at a saved group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MiniJSON;

public class pGen : MonoBehaviour {

	public static pGen GEN;

    public GameObject itemsParent;

    public Text tInfoDebug;

    /// <summary>
    /// Index i holds the paths of type i+1; initGroups adds ggCount+1 lists, so with ggCount 5 the
    /// sixth list stays empty.
    /// </summary>
    public List<List<string>> llGroups = new List<List<string>>();
    /// <summary>
    /// Indexed by a group's difficulty value, so difficulties 0 to 3 fit the four lists made.
    /// </summary>
    List<List<string>> llGroupsDifficulty = new List<List<string>>();
    private Hashtable hGroupTypes = new Hashtable();

    private List<string> lLastGroups = new List<string>();
    private const int lastGroupsMax = 15;

    private int ggCount = 5;
    private int difficultiesCount = 3;

    private int[] lDifficulties = new int[] { 1, 2, 1, 3, 1, 2, 3, 2, 3 };
    /// <summary>
    /// After the last entry, iDiffCurrent wraps to 4, so the full sequence runs once and then
    /// 1,2,3,2,3 repeats.
    /// </summary>
    private int iDiffCycle = 4;
    private int iDiffCurrent = 0;

    private int typeLast = -1;

    public int rDebug = -1;
    public int rrDebug = -1;
    
    public pGroup currentGroup;
    public pGroup nextGroup;

    public pGroup continueGroup;

    private pGroup debugGroup;

    public int levelNum = 1;


    public int groupNum;
    public int groupNumCont;



    private int runNumTotal = 0;

    private int tutorialRunCount = 3;



    void Start() {
		GEN = this;
        load();
    }



    private void load() {
        runNumTotal = pSaver.saver().loadInt("runNumTotal");
    }

    private void save() {
        pSaver.saver().saveInt("runNumTotal", runNumTotal);
    }





    public void initFirst() {

        initGroups();
    }

    private void initGroups() {

        llGroups.Add(new List<string>());

        for (int i = 0; i < ggCount; i++) {
            llGroups.Add(new List<string>());
        }

        llGroupsDifficulty.Add(new List<string>());
        for (int i = 0; i < difficultiesCount; i++) {
            llGroupsDifficulty.Add(new List<string>());
        }

        for (int i = 0; i < ggCount; i++) {
            for (int j = 0; ; j++) {

                // Example: i 0 and j 0 give g01/g01_01; j counts up until a path fails to load.
                string path = "g" + (i + 1).ToString("D2") + "/g" + (i + 1).ToString("D2") + "_" + (j + 1).ToString("D2");
                GameObject go = Resources.Load<GameObject>(path);

                if (!go) {
                    break;
                }
                pGroup g = go.GetComponent<pGroup>();

                llGroups[i].Add(path);
                llGroupsDifficulty[g.difficulty].Add(path);

                hGroupTypes[path] = i + 1;
            }
        }

        Resources.UnloadUnusedAssets();

    }


    public void setDebugGroup(pGroup group) {
        debugGroup = group;
    }


    public void startGame(bool isContinue = false) {

        clearItems();
        CancelInvoke();

        groupNum = 0;
        groupNumCont = 0;
        levelNum = 1;

        if (!isContinue) {
            iDiffCurrent = 0;

            runNumTotal++;
            save();
        }


        currentGroup = null;
        nextGroup = null;
        updateInfo(null);


        if (!isContinue) {
            createInitRocks();

            // In the first tutorialRunCount runs of mode 1, the opening group spawns at once;
            // groupNum is reset so the marker after it is numbered 1 again.
            if (pGame.GAME.mode == 1 && runNumTotal <= tutorialRunCount) {
                nextGroup = getNextGroup();
                groupNum = 0;
                gen();
            }
        }
    }

    private void createInitRocks() {

        if (pGame.GAME.isContinue)
            return;

        // The mode is appended to g00_1, so mode 1 loads g00/g00_11.
        nextGroup = Resources.Load<GameObject>("g00/g00_1" + pGame.GAME.mode).GetComponent<pGroup>();
        genGroup();
    }




    public void startGen() {

        if (currentGroup && currentGroup.isTutorial)
            return;

        // Mode 2 uses one fixed group, and gen does not re-arm in that mode, so a single group
        // spawns.
        if (pGame.GAME.mode == 2)
            nextGroup = Resources.Load<GameObject>("g11/g11_01").GetComponent<pGroup>();
        else
            nextGroup = getNextGroup();


        Invoke("gen", nextGroup.prePeriod + 1);



    }

    public void continueGen() {
        Invoke("gen", nextGroup.prePeriod + currentGroup.period + 1);
    }



    private void clearItems() {
        // Destroy is deferred, so children stay in place and indexes stay valid while looping.
        for (int i = 0; i < itemsParent.transform.childCount; i++) {

            GameObject go = itemsParent.transform.GetChild(i).gameObject;
            if (go.GetComponent<pGroup>()) {
                go.GetComponent<pGroup>().destroy();
            } else {
                Destroy(go.gameObject);
            }

        }
    }



    void gen() {
        // Generation stops once a head exists with no balloons left.
        if (pHead.HEAD && pHead.HEAD.balloonsCount == 0)
            return;

        currentGroup = genGroup();
        updateInfo(currentGroup);

        if (pGame.GAME.mode != 2) {
            nextGroup = getNextGroup();

            if (currentGroup && currentGroup.isTutorial)
                return;

            // The delay covers the group just spawned plus the next group's lead time: period 8.5
            // and prePeriod 0 give 9.5 seconds.
            Invoke("gen", nextGroup.prePeriod + currentGroup.period + 1);
        }

        Resources.UnloadUnusedAssets();
    }


    private pGroup getNextGroup() {


        pGroup g;

        groupNum++;

        // On a continued run, the first even pick returns the saved group and clears isContinue,
        // so this happens once.
        if (continueGroup && pGame.GAME.isContinue && groupNum % 2 == 0) {
            groupNumCont = groupNum;

            pGame.GAME.isContinue = false;
            return continueGroup;
        }


        if (pGame.GAME.mode == 1) {
            if (!pGame.GAME.isContinue && groupNum == 1 && runNumTotal <= tutorialRunCount && !currentGroup)
                return Resources.Load<GameObject>("g00/g00_02").GetComponent<pGroup>();

            // In mode 1, odd picks other than the tutorial opener are the g00_01 level marker, so
            // chosen groups fill the even slots.
            if (groupNum % 2 == 1)
                return Resources.Load<GameObject>("g00/g00_01").GetComponent<pGroup>();
        }




        if (debugGroup) {
            g = debugGroup;
        } else if (rDebug >= 0) {

            int i = rDebug;
            int j = rrDebug;

            // Advances the sweep after reading i and j; rDebug wraps at llGroups.Count-1, skipping
            // the empty last list.
            rrDebug++;
            if (rrDebug == llGroups[i].Count) {
                rrDebug = 0;
                rDebug++;
                if (rDebug == llGroups.Count - 1)
                    rDebug = 0;



            }





            g = Resources.Load<GameObject>(llGroups[i][j]).GetComponent<pGroup>();
        } else {

            if (runNumTotal <= tutorialRunCount && groupNum == 2) {
                return Resources.Load<GameObject>("g00/g00_03").GetComponent<pGroup>();
            }

            g = getGroupByType();


            // Advances only for normal picks, not for tutorial, marker, continue or debug groups.
            iDiffCurrent++;
            if (iDiffCurrent >= lDifficulties.Length)
                iDiffCurrent = iDiffCycle;
        }


        // Only even picks that reach this point are saved for continuing.
        if (groupNum % 2 == 0)
            continueGroup = g;



        return g;
    }


    private pGroup getGroupByType() {


        int difficulty = lDifficulties[iDiffCurrent];

        List<string> lPaths = new List<string>();
        foreach (string path in llGroupsDifficulty[difficulty]) {
            if (!lLastGroups.Contains(path) && (int)hGroupTypes[path] != typeLast) {
                lPaths.Add(path);
            }
        }

        // When excluding recent groups leaves no candidate, the history is cleared and the pick is
        // retried; typeLast still bars the previous type.
        if (lPaths.Count == 0) {
            lLastGroups.Clear();
            return getGroupByType();
        }


        int r = Random.Range(0, lPaths.Count);


        string sel = lPaths[r];

        typeLast = (int)hGroupTypes[sel];
        pGroup g = Resources.Load<GameObject>(sel).GetComponent<pGroup>();


        lLastGroups.Add(sel);
        if (lLastGroups.Count > lastGroupsMax)
            lLastGroups.RemoveAt(0);


        return g;
    }


    private pGroup genGroup() {

        pGroup g = Instantiate(nextGroup);

        // The debug template was deactivated, so its copy has to be activated.
        if (debugGroup)
            g.gameObject.SetActive(true);

        g.transform.SetParent(itemsParent.transform);

        Vector3 vp;
        // place 4 spawns 7.25 units above the bottom edge of the view; any other value spawns 7.25
        // units below the top edge.
        if (g.place != 4) {
            vp = new Vector3(0.5f, 1, 0);
            vp = Camera.main.ViewportToWorldPoint(vp);

            vp.y -= 7.25f;
        } else {
            vp = new Vector3(0.5f, 0.0f, 0);
            vp = Camera.main.ViewportToWorldPoint(vp);
            vp.y += 7.25f;
        }

        vp.z = 0;
        g.transform.position = vp;
        return g;
    }

    private void updateInfo(pGroup groupNew) {

        if (!groupNew) {
            tInfoDebug.text = "...";
        } else {
            string name = groupNew.name;
            name = name.Replace("(Clone)", "");
            tInfoDebug.text = name + " (" + groupNew.difficulty + ")";

            if (name == "g00_01") {
                Text tLevelNumb = groupNew.GetComponentInChildren<Text>();

                // Markers sit on odd group numbers, so groupNum 5 gives level 3.
                levelNum = 1 + groupNum / 2;

                tLevelNumb.text = levelNum.ToString();
            }
        }



    }

    public void changeMode() {
        // Clears the debug group and the sweep indexes, so later picks use normal selection.
        debugGroup = null;
        rDebug = -1;
        rrDebug = -1;
    }

}
