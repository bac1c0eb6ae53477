/*
 * Each frame, scales this object by how close its world x is to the horizontal center of the
 * parent UIPanel. The scale is largest at the center and never below minRelativeScale.
 */
using UnityEngine;

public class ScaleWhileScrolling : MonoBehaviour
{

    public float minRelativeScale = .5f;
    public float maxRelativeScale = 1f;

    private UIPanel panel;

    private void OnEnable()
    {

    }

    public void Update()
    {
        UpdateScale();
    }

    public void UpdateScale()
    {
        float actualPosition = transform.position[0];
        UIPanel parentPanel = GetParentPanel();
        Vector3 cornerDownLeft = parentPanel.worldCorners[0];
        Vector3 cornerDownRigth = parentPanel.worldCorners[2];

        float widthPanel = cornerDownRigth[0] - cornerDownLeft[0];
        float dif = cornerDownRigth[0] - actualPosition;
        // relative is 1 at the panel's left edge, 0.5 at its center and 0 at its right edge.
        float relative = dif / widthPanel;

        float difRelative = Mathf.Abs(relative - .5f);
        // With the defaults, the center gives (1 - 0) * 1 = 1 and an edge gives 0.5. Relative 1.2
        // gives 0.3, which is raised to 0.5.
        float newScale = (1 - difRelative) * maxRelativeScale;
        if (newScale < minRelativeScale)
        {
            newScale = minRelativeScale;
        }

        transform.localScale = new Vector3(newScale, newScale, 1);
    }

    public UIPanel GetParentPanel()
    {
        if (panel == null)
        {
            panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
        }
        return panel;
    }
}
