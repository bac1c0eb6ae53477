/*
 * Reports an unclaimed power-up to analytics whenever the object is disabled while powerupGotten
 * is false.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System;

public class ForrestSetFilterPowerUp : ForrestSetFilter {

	[System.NonSerialized]
	public bool powerupGotten;

    void OnDisable() {
        if (!powerupGotten) {
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetAPowerUp(false, name);
        }
    }
}
