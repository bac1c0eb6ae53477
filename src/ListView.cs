/*
 * Builds a list in an NGUI grid. InitGrid hands the data to the adapter, clones the row prefab
 * once per item, lets the adapter fill each clone, and parents it under the grid. It then sizes
 * cells from the screen height and repositions the grid. The root, camera, anchor, clip panel and
 * grid are looked up once and then reused. SetAdapter and SetData must be called before InitGrid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ListView : MonoBehaviour
{
	public float relativePositionX;
	public float relativePositionY;
	public float relativeSoftClipHeight = 0.8f;
	public float relativeSoftClipWidth = 1f;
	public float relativeCellHeightSize = 0.21f;
	
	private UIRoot mRoot;
	private Camera mUICamera;
	private UIAnchor mAnchor;
	private UIPanel mSoftClipPanel;
	private UIGrid mGridToAdd;
	
	public IListAdapter adapter;
	public List<IPurchasable> data;
	public GameObject uiItem;
	private GameObject[] rowsUI;
    
	/// <summary>
	/// The lookups run only while mRoot is null. The grid used is the one under the clip panel,
	/// under the first anchor, under the camera that renders this object's layer.
	/// </summary>
	private void InitPrivate()
	{
		if(mRoot == null)
		{
			mRoot = NGUITools.FindInParents <UIRoot>(gameObject); 
			mUICamera = NGUITools.FindCameraForLayer (gameObject.layer);
			mAnchor = mUICamera.GetComponentInChildren <UIAnchor> ();
			mSoftClipPanel = mAnchor.GetComponentInChildren <UIPanel>();
			mGridToAdd = mSoftClipPanel.GetComponentInChildren <UIGrid>();
		}
	}
	
	public void InitGrid()
	{
		this.InitPrivate ();
		
		if(adapter != null)
		{
			adapter.SetData(data);
			
			// pegar size
			int size = adapter.Count ();
			
			// estanciar os ui's que estao lah
			rowsUI = new GameObject[size];
			
			Transform gridTransfrom = mGridToAdd.transform;
			
			for(int i = 0; i < size; i ++)
			{
				// Each row starts as a fresh clone of uiItem. Whatever object the adapter returns
				// is what gets stored and parented.
				GameObject uiInstatiated = adapter.GetView((GameObject) Instantiate(uiItem), i);
				rowsUI[i] = uiInstatiated;
				
				uiInstatiated.transform.parent = gridTransfrom;
			}
			
			Vector2 windowSize = this.WindowsSize ();
			
			float screenWidth = windowSize.x;
			float screenHeight = windowSize.y;
			
			this.SoftClipPanel (this.relativePositionX, this.relativePositionY, this.relativeSoftClipWidth, this.relativeSoftClipHeight, screenWidth, screenHeight);
			
			this.CellSize (this.relativeCellHeightSize, screenWidth, screenHeight);
			
			mGridToAdd.Reposition();
		}
		else
		{
			Debug.Log ("ERROR ADAPTER IS NULL call SetAdapter before call initGrid");
		}
	}

	public void CellSize(float relativeCellHeightSize, float screenWidth, float screenHeight)
	{
		// Cell height is a share of the screen height; for example, 0.21 of 720 gives 151.2.
		mGridToAdd.cellHeight = screenHeight * relativeCellHeightSize;
	}
	
	public void SoftClipPanel(float relativePositionX, float relativePositionY, float relativeSoftClipWidth, float relativeSoftClipHeight, float screenWidth, float screenHeight)
	{
	}
	
	public Vector2 WindowsSize()
	{
		float width = 0;
		float height = 0;
		
		if(mUICamera != null)
		{
			Rect rect2d = mUICamera.pixelRect;
			
			float ps = 1f;
			
			if(mRoot != null)
			{
				ps = mRoot.pixelSizeAdjustment;
			}
			width = rect2d.width;
			height = rect2d.height;
        
			// Converts pixels to NGUI virtual units when the root scales. For example, a 1920x1080
			// camera with activeHeight 720 gives a scale of 0.667 and a size of 1280x720.
			if (ps != 1f && height > 1f)
			{
				float scale = mRoot.activeHeight / height;
				width  *= scale;
				height *= scale;
			}
		}
		else
		{
			Debug.Log("Error UI Camera is null");
			// With no camera the size is 1x1, so cell height equals relativeCellHeightSize.
			return new Vector2(1, 1);
		}
		
		return new Vector2(width, height);
	}

	public void SetAdapter(IListAdapter adapter)
	{
		this.adapter = adapter;
	}
	
	public void SetData(List<IPurchasable> data)
	{
		this.data = data;
	}
	
	public void AddData(IPurchasable data)
	{
		Debug.Log ("NOT IMPLEMENTED METHOD");
	}
}
