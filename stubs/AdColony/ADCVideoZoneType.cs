// Stand-in for the AdColony Unity plugin's video zone kinds.
public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}
