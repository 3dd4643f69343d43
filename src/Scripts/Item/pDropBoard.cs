/*
 * Drops only board prefabs, oriented to the spawner's own rotation instead of randomly.
 */
using UnityEngine;

public class pDropBoard : pDrop {


    protected override void init() {
        lItems.Add(Resources.Load("Items/pBoard01") as GameObject);

        GetComponent<SpriteRenderer>().color = Color.clear;
    }

    protected override void randAngle(pItem item) {
        item.transform.Rotate(transform.eulerAngles);  
    }
}
