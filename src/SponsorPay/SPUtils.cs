/*
 * Holds a longitude/latitude pair and prints warnings on platforms without the plugin, naming the
 * method that called the warning.
 */
using UnityEngine;
using System.Diagnostics;
using System.Reflection;

namespace SponsorPay
{

public class SPLocation
{
  public double Long { get; set; }
  public double Lat { get; set; }
}

public class SPUtils
{
  public static void printWarningMessage()
  {
    UnityEngine.Debug.Log("WARNING: SponsorPay plugin is not available on this platform.");
    UnityEngine.Debug.Log("WARNING: the \"" + GetMethodName() + "\" method does not do anything");
  }

  private static string GetMethodName()
  {
    StackTrace stackTrace = new StackTrace();
    // Frame 0 is GetMethodName and frame 1 is printWarningMessage, so frame 2 is the method that
    // called printWarningMessage.
    StackFrame stackFrame = stackTrace.GetFrame(2);
    return stackFrame.GetMethod().Name;
  }
}

}
