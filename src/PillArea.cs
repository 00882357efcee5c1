/*
 * Holds the inspector-set data for one area of pickups: its level and marker objects, the doors
 * and play area tied to it, and its counters. The constructor starts each new area with no
 * collected pickups and an empty active list.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
	
[System.Serializable]
public class PillArea {
	public GameObject LevelAreaGO;
	public GameObject PillAreaMarker;
	public GameObject[] PillAreaMarkersMore;
	[HideInInspector]public int selectPillArea;
	[HideInInspector]public DoorsControl doorsControl;
	public GameObject doorGOToActivate;
	public GameObject playAreaGOToActivate;
	[HideInInspector] public ShowAndHidePlayArea linkedPlayArea;
	[HideInInspector]public List<GameObject> activeGOs;
	public int totalCollected { get; set; }
	public ObscuredInt totalPills = 10;
	public ObscuredInt activeAtOnce = 3;
	public int activatedCount = 1;

	public PillArea () {
		totalCollected = 0;
		activeGOs = new List<GameObject>();
	}

}
