/*
 * Test layout for a scrolling grid. On start it fills gridToAdd with twenty copies of buyItem,
 * numbers their labels, sets the grid's cell height to a fraction of the UI-space screen height,
 * and logs widget sizes. For the first ten fixed steps, FixedUpdate recomputes the cell height and
 * repositions the grid again. Screen size comes from the UI camera's pixel rect, rescaled through
 * the UIRoot when it applies a pixel size adjustment.
 */
using UnityEngine;

public class ScrollTest : MonoBehaviour
{
    public float relativePositionX;
    public float relativePositionY;

    public float relativeSoftClipHeight = 0.8f;
    public float relativeSoftClipWidth = 1f;
    public float relativeCellHeightSize = 0.11f;
    private Camera mUICamera;

    public UIPanel softClipPanel;
    public UIGrid gridToAdd;
    public GameObject buyItem;
    private const int ELEMENTS = 20;

    /// <summary>
    /// Holds the last instantiated copy, which is used as the sample row for sizing. It stays null
    /// when buyItem is unset.
    /// </summary>
    private GameObject buyItemTmp;
    UIRoot mRoot;
    /// <summary>
    /// Countdown of the fixed steps that still redo the layout; each FixedUpdate call while it is
    /// positive decrements it by one.
    /// </summary>
    int test = 10;

    private void Start()
    {
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        mUICamera = NGUITools.FindCameraForLayer(gameObject.layer);

        int elements = ELEMENTS;

        if (buyItem != null)
        {
            // Each copy is parented under the grid. The Reposition call at the end of Start lays
            // out all of them together.
            for (int i = 0; i < elements; i++)
            {
                GameObject go = (GameObject)Instantiate(buyItem);
                buyItemTmp = go;
                InitText(go);
                go.transform.parent = gridToAdd.transform;
            }
        }

        Vector2 windowSize = WindowsSize();
        float screenWidth = windowSize.x;
        float screenHeight = windowSize.y;

        SoftClipPanel(relativePositionX, relativePositionY, relativeSoftClipWidth, relativeSoftClipHeight, screenWidth, screenHeight);


        if (buyItemTmp != null)
        {
            CellSize(buyItemTmp.GetComponent<UITexture>(), relativeCellHeightSize, screenWidth, screenHeight);
        }

        TestHeight();

        if (gridToAdd != null)
        {
            gridToAdd.Reposition();
        }
    }

    void FixedUpdate()
    {
        if (test > 0)
        {
            Vector2 windowSize = WindowsSize();
            float screenWidth = windowSize.x;
            float screenHeight = windowSize.y;

            if (buyItemTmp != null)
            {
                CellSize(buyItemTmp.GetComponent<UITexture>(), relativeCellHeightSize, screenWidth, screenHeight);
            }


            // Uses Unity's object-to-bool conversion, so a destroyed grid also counts as missing.
            if (gridToAdd)
                gridToAdd.Reposition();

            test--;
        }
    }

    public void CellSize(UIWidget uiWidget, float relativeCellHeightSize, float screenWidth, float screenHeight)
    {
        // Only the screen height is used here. For example, a height of 720 with the default 0.11
        // gives cells 79.2 tall.
        gridToAdd.cellHeight = screenHeight * relativeCellHeightSize;
    }

    public void SoftClipPanel(float relativePositionX, float relativePositionY, float relativeSoftClipWidth, float relativeSoftClipHeight, float screenWidth, float screenHeight)
    {
    }

    /// <summary>
    /// Returns the UI camera's pixel size. When the root adjusts pixel size, that size is scaled so
    /// the height equals the root's activeHeight; for example, 1280x720 with activeHeight 1080
    /// becomes 1920x1080. Without a camera it logs and returns (1, 1).
    /// </summary>
    public Vector2 WindowsSize()
    {
        float newWidth = 0;
        float newHeight = 0;


        if (mUICamera != null)
        {
            Rect rect = mUICamera.pixelRect;
            float pixelSizeAdjustment = 1f;
            if (mRoot != null)
            {
                pixelSizeAdjustment = mRoot.pixelSizeAdjustment;
            }
            newWidth = rect.width;
            newHeight = rect.height;
            // pixelSizeAdjustment can differ from 1 only when mRoot was found, so mRoot is set
            // inside this branch. The height guard keeps the division off zero.
            if (pixelSizeAdjustment != 1f && newHeight > 1f)
            {
                float scale = mRoot.activeHeight / newHeight;
                newWidth *= scale;
                newHeight *= scale;
            }
        }
        else
        {
            Debug.Log("Error UI Camera is null");
            return Vector2.one;
        }

        return new Vector2(newWidth, newHeight);

    }

    public void TestHeight()
    {
        if (buyItem != null)
        {
            UIWidget uiWidget = buyItem.GetComponent<UIWidget>();
            Debug.Log("height = " + uiWidget.height);

            // Size is read from the prefab's widget, and the bounds are measured relative to this
            // object's parent.
            Bounds bud = uiWidget.CalculateBounds(transform.parent);
            Debug.Log("height calculated = " + bud.size.y);

            // Requires buyItemTmp, which Start sets only after instantiating at least one copy.
            Debug.Log("Width buyItemTmp " + buyItemTmp.GetComponent<UITexture>().width);
        }
    }

    public void InitText(GameObject _textTest)
    {
        // Labels are numbered in the order GetComponentsInChildren returns them, starting at 0.
        UILabel [] labels = _textTest.GetComponentsInChildren<UILabel>();
        int i = 0;
        foreach (UILabel label in labels)
        {
            label.text = "Modificando texto de prueba --> " + i;
            i++;
        }
    }
}
