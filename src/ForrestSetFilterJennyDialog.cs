/*
 * Adds text-display settings to a filter without changing its behaviour.
 */
using UnityEngine;
public class ForrestSetFilterJennyDialog : ForrestSetFilter
{
    public bool useLocalization;
    public string stringKey;
    public bool forceShowNoOptimize;
}
