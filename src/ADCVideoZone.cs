/*
 * Holds an ad video zone's identifier together with its zone type, both set by the constructor.
 */
using System;
using UnityEngine;

public class ADCVideoZone {
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType) {
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
	
	public ADCVideoZoneType zoneType;
	public string zoneId = String.Empty;
}
