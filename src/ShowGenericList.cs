/*
 * Base list that builds its rows once: on enable it instantiates one row per item from GetList
 * under itself. Each row is then filled by the subclass and given the listeners the subclass
 * returns. UITable repositions are scheduled afterwards, and the list is toggled against
 * noDataWidget depending on whether any items exist. Later enables do nothing until
 * SetInitialized(false) is called.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ShowGenericList<T> : MonoBehaviour
{
    public GameObject rowToInstantiate;
    public GameObject noDataWidget;
    public abstract void InitWidget(GameObject widget, T dao);
    public abstract T[] GetList();

    public float repositionTime = 0.1f;
    /// <summary>
    /// Subclasses may set this before rows are built; when true, two delayed repositions are
    /// scheduled.
    /// </summary>
    protected bool reposition = true;

    /// <summary>
    /// Set after the first InitList whether or not items exist, so an empty result is not fetched
    /// again by itself. Rows from an earlier build are not removed when this is reset.
    /// </summary>
    private bool initialized = false;

    public abstract EventDelegate GetUpdateLogicListener(T dao);
    public abstract EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, T dao);

    private void OnEnable()
    {
        InitList();
    }

    public void InitList()
    {
        if (!Initialized())
        {
            T[] listDAO = GetList();

            if (listDAO != null && listDAO.Length > 0)
            {
                if (rowToInstantiate != null)
                {
                    foreach (T dao in listDAO)
                    {


                        // Rows are created at this object's position and rotation, then parented
                        // under it so the UITable lays them out.
                        GameObject goToInstance = (GameObject)Instantiate(rowToInstantiate, transform.position, transform.rotation);

                        goToInstance.transform.position = transform.position;
                        goToInstance.transform.parent = transform;

                        InitWidget(goToInstance, dao);
   
                        InitOnClickListenersWidget(goToInstance, dao);
                    }

                }

                initialized = true;

                if (reposition)
                {
                    // Two passes, at repositionTime and then at one second, give late-sized rows a
                    // second layout.
                    Invoke("RepositionNow", repositionTime);
                    Invoke("RepositionNow", 1);
                }
            }

            initialized = true;

            // ShowNoDataWidget deactivates this object even while OnEnable is running. Because the
            // flag is already set, re-enabling it does not rebuild.
            if (MustShowNoDataWidget(noDataWidget, listDAO))
            {
                ShowNoDataWidget();
            }
            else
            {
                NoShowDataWidget();
            }
        }

    }

    public virtual void RepositionNow()
    {
        UITable uiTable = GetComponent<UITable>();
        if (uiTable != null)
        {
            uiTable.repositionNow = true;
        }
    }

    public void InitOnClickListenersWidget(GameObject _widgetGameObject, T dao)
    {
        // Every row prefab needs an ZalsaVelUIButton when either listener is non-null.
        ZalsaVelUIButton zalsaVelUIButton = _widgetGameObject.GetComponent<ZalsaVelUIButton>();

        // Listeners are appended, not cleared, so running this twice on the same widget adds them
        // again.
        EventDelegate eventUpdateLogic = GetUpdateLogicListener(dao);
        if (eventUpdateLogic != null)
        {
            zalsaVelUIButton.onClick.Add(eventUpdateLogic);
        }

        EventDelegate eventUpdateGraphics = GetUpdateGraphicsListener(_widgetGameObject, dao);
        if (eventUpdateGraphics != null)
        {
            zalsaVelUIButton.onClick.Add(eventUpdateGraphics);
        }

    }

    public void ParentStretch(GameObject widget, GameObject parent)
    {
        // If the row has a UIStretch, it stretches to the given parent.
        UIStretch uiStrecht = widget.GetComponent<UIStretch>();
        if (uiStrecht != null)
        {
            uiStrecht.container = parent;
        }
    }

    /// <summary>
    /// Describes if the list must to show the no data widget
    /// </summary>
    /// <returns><c>true</c>, if must to show the no data widget was shown, <c>false</c> otherwise.</returns>
    /// <param name="noDataWidget">No data widget.</param>
    /// <param name="listDAO">List DA.</param>
    public virtual bool MustShowNoDataWidget(GameObject noDataWidget, T[] listDAO)
    {
        // For example, with a no-data widget assigned, a null or zero-length list gives true,
        // while three items give false.
        bool must = noDataWidget != null && (listDAO == null || listDAO.Length == 0);
        return must;
    }

    /// <summary>
    /// Shows the no data widget
    /// </summary>
    public virtual void ShowNoDataWidget()
    {

        // Needs noDataWidget to be set. The base MustShowNoDataWidget returns true only in that
        // case.
        noDataWidget.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Restore the ui to the initial state
    /// </summary>
    public virtual void NoShowDataWidget()
    {
        if (noDataWidget != null)
        {
            noDataWidget.SetActive(false);
        }
        // Reactivates the list object, undoing ShowNoDataWidget.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Add a function to run when the no data widget is showed
    /// </summary>
    public virtual void NoDataWidgetAction()
    {

    }

    //Gettters and setters
    //===============================================================================

    public virtual bool Initialized()
    {
        return initialized;
    }

    public void SetInitialized(bool value)
    {
        initialized = value;
    }


}
