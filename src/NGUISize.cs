/*
 * Computes the UI camera's pixel size, rescaled into UIRoot's virtual units when the root adjusts
 * pixel size.
 */
using UnityEngine;

public class NGUISize : MonoBehaviour {

    // Window resolution (width and height in pixels)
    public static Vector2 WindowsSize(Camera _UICamera, UIRoot _root)
    {
        float windowWidth = 0f;
        float windowHigth = 0f;
        if(_UICamera != null){
            Rect pixelRect = _UICamera.pixelRect;     
            float pixelSize = 1f;
            if (_root != null){
            pixelSize = _root.pixelSizeAdjustment;
            }
            windowWidth = pixelRect.width;
            windowHigth = pixelRect.height;

            // pixelSize can differ from 1 only when _root was given. Example: activeHeight 720 on
            // a camera 1440 pixels high gives 0.5, so 2560x1440 becomes 1280x720.
            if (pixelSize != 1f && windowHigth > 1f)
            {
                float adjustment = _root.activeHeight / windowHigth;
                windowWidth *= adjustment;
                windowHigth *= adjustment;
            }
        }else{
            Debug.Log("Error UI Camera is null");
            // A null camera yields (1,1), not (0,0).
            return Vector2.one;
        }
        return new Vector2(windowWidth,windowHigth);
    }

}
