/*
 * Returns the offset from a transform's position to a target; for example, from (1,0,0) to (4,0,2)
 * it gives (3,0,2).
 */
using UnityEngine;

public class MoveUtils
{
    public static Vector3 MoveTo(Transform _transform, Vector3 _newPosition)
    {
        return _newPosition - _transform.position;
    }
}
