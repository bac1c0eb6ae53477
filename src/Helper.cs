/*
 * A trigger volume that makes the runner perform one move when entered. For the chosen
 * helperAction, it builds the matching TouchInput and passes it to ForrestControl, unless the
 * runner is already jumping, rolling or changing track, as that move requires. The double cases
 * send the same input twice in a row.
 */
using UnityEngine;

public class Helper : MonoBehaviour 
{
	public HelperAction helperAction;
	
	/// <summary>
	/// Static, so the first Helper triggered caches the control script for every Helper. It is
	/// looked up again only if it becomes null.
	/// </summary>
	private static ForrestControl forrestControl;
	
	void OnTriggerEnter()
	{
		if (!forrestControl)
			forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		
		switch (helperAction)
		{
			case HelperAction.up:
			{
				if (! forrestControl.isJumping)
				{
					TouchInput newTouch = new TouchInput(5);
					forrestControl.Touch(newTouch);
				}
				break;
			}
			case HelperAction.down:
			{
				if (! forrestControl.isRolling)
				{
					TouchInput newTouch = new TouchInput(4);
					forrestControl.Touch(newTouch);
				}
				break;
			}
			case HelperAction.right:
			{
				if (! forrestControl.isChangingTrack)
				{
					TouchInput newTouch = new TouchInput(2);
					forrestControl.Touch(newTouch);
				}
				break;
			}
			case HelperAction.left:
			{
				if (! forrestControl.isChangingTrack)
				{
					TouchInput newTouch = new TouchInput(3);
					forrestControl.Touch(newTouch);
				}
				break;
			}
			case HelperAction.double_right:
			{
				if (! forrestControl.isChangingTrack)
				{
					TouchInput newTouch = new TouchInput(2);
					forrestControl.Touch(newTouch);
					forrestControl.Touch(newTouch);
				}
				break;
			}
			case HelperAction.double_left:
			{
				if (! forrestControl.isChangingTrack)
				{
					TouchInput newTouch = new TouchInput(3);
					forrestControl.Touch(newTouch);
					forrestControl.Touch(newTouch);
				}
				break;
			}
		}
		
	}
	
	public enum HelperAction
	{
		up,
		down,
		right,
		left,
		double_right,
		double_left
	}
}
