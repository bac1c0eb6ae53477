/*
 * Keeps two labels in step. The background always shows the full text, while the foreground is
 * briefly given the short text so its printed width can be measured. The ratio of the short width
 * to the full width, minus 0.99, becomes the horizontal relative offset of the UIAnchor on the
 * child panel, so the panel shifts by how much of the full text the short text covers. The
 * foreground then gets the full text back.
 */
using UnityEngine;

public class LabelFill : MonoBehaviour {
    
    public UILabel labelForeground;
    public UILabel labelBackground;
    
    public string text = "Life";
    public string showText = "L";
    
    private UIPanel mPanel;

    void OnEnable()
    {
        this.labelBackground.text = this.text;
        this.RefreshText();
    }
    
    private void RefreshText()
    {
        this.labelForeground.text = this.showText;
        
        float printedSizeForeground = this.labelForeground.printedSize[0];
        float printedSizeBackground = this.labelBackground.printedSize[0];
        
        // For example, a short text 20 units wide against a full text 100 wide gives 0.2, which
        // sets the anchor offset to -0.79.
        float percentage = printedSizeForeground / printedSizeBackground;
        this.RefreshAnchorPanelPercentage(percentage);

        this.labelForeground.text = this.text;
    }
    
    private void RefreshAnchorPanel(float printedSizeForeground,float printedSizeBackground)
    {
        if(mPanel == null)
        {
            mPanel = this.GetComponentInChildren<UIPanel>();
        }
        
        float width = mPanel.width;
        
        float w_second_foreground = (width - printedSizeBackground) / 2;
        float e_first_foreground = printedSizeForeground;
        
        float percentage = width / (w_second_foreground + e_first_foreground);
        
        this.RefreshAnchorPanelPercentage(percentage);
    }
    
    private void RefreshAnchorPanelPercentage(float percentage)
    {
        if(mPanel == null)
        {
            mPanel = this.GetComponentInChildren<UIPanel>();
        }
        
        UIAnchor anchor  = mPanel.GetComponent<UIAnchor>();
        anchor.relativeOffset[0] = percentage - 0.99f;
    }
    
    /// <summary>
    /// Sets both texts and measures again right away, without waiting for OnEnable.
    /// </summary>
    public void SetText(string text,string showText)
    {
        this.text = text;
        this.labelBackground.text = text;
        
        this.showText = showText;
        this.RefreshText();
    }
}
