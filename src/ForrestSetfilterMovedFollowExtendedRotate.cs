/*
 * After the base follow step computes the position, sets the instantiated object's euler angles
 * from offsetRotations[index], blending linearly from the previous entry while the segment is
 * under way. On respawn, the instantiated copy takes this object's rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForrestSetfilterMovedFollowExtendedRotate : ForrestSetFilterMoveFollowExtended
{
	public List<Vector3> offsetRotations;
	public List<float> rotationPercentages;

	public override bool CalculateActualPosition ()
	{
		bool result = base.CalculateActualPosition();
		RotateWithOffset();
		return result;
	}
	
	public void RotateWithOffset ()
	{
		// Past the end of offsetRotations, the rotation is left as it is.
		if (index < offsetRotations.Count)
		{
			float _percentage = 1f;
			if (rotationPercentages.Count > index)
				_percentage = rotationPercentages[index]; 

			// rotationPercentages shortens the blend: percentage 0.25 with a stored 0.5 gives 0.5.
			// Without an entry the divisor is 1.
			float _actualPercentage = percentage / _percentage;

			Vector3 _offsetRotation = offsetRotations[index];

			// Index 0, or a point past the stored share (value above 1), snaps to the current
			// entry. Otherwise, blending from (0,0,0) toward (0,90,0) at 0.5 gives (0,45,0).
			if(index > 0 && _actualPercentage <= 1f)
			{
				Vector3 _currentOffsetRotar = offsetRotations[index-1];
				Vector3 _nextOffsetRotar = offsetRotations[index];
				Vector3 _offsetDistanceBetween = _nextOffsetRotar - _currentOffsetRotar;
				Vector3 _actualOffsetRotate = _offsetDistanceBetween * _actualPercentage;
				_offsetRotation = _actualOffsetRotate + _currentOffsetRotar;
			}
		
			if (filter)
			{
				var _forrestSetFilter = instantiated;
				if (_forrestSetFilter != null)
				{
					var _transform = _forrestSetFilter.transform;
					
					if (_transform != null)
					{
						_transform.eulerAngles = _offsetRotation;
					}
				}
			}
		}
	}

	public override void Respawn() 
	{
		base.Respawn();
		
		if (filter && instantiated != null)
		{
			instantiated.transform.rotation = Quaternion.Euler(transform.eulerAngles);
		}
	}
}
