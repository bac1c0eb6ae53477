/*
 * Declares a native hook that toggles sending session reports on close.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class FlurryBinding
{
    /// <summary>
    /// "__Internal" resolves against native code statically linked into the player.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _flurrySetSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose);
}
