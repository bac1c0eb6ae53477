/*
 * Empty component with no members; it only imports UnityEngine and FyberPlugin.
 */
using UnityEngine;
using FyberPlugin;

public class FyberPluginScript: MonoBehaviour
{
}
