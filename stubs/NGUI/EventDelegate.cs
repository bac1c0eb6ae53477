// Stand-in for NGUI's EventDelegate: one action of a button's or tween's list (a subclass's Execute, or a method by name on the target's object).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() {}

	public virtual bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// Runs the live list: an action that replaces or follows the running one runs in the same pass.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			i++;
		}
	}
}
