/*
 * Generic list assembled from separate components: a row prefab, a data source, a row filler and
 * an optional hook. The first enable instantiates one row per data item and caches the rows in
 * order. Later enables either skip or, when caching is off, refill the cached rows by index
 * without creating new ones. Every build or refill schedules two UITable repositions and passes
 * the cached rows to the hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowListByComposition<T> : MonoBehaviour
{
    public WidgetWrapper<T> rowToInstantiate;
    public DataWrapper<T> dataWrapper;
    public InitWidgetWrapper<T> initWidgetWrapper;
    public InstantiatedWrapper<T> instantiatedWrapper;
    public float reposition = 0.5f;
    public float firstReposition = 0.1f;
    /// <summary>
    /// When true, rows are built and filled only on the first enable; when false, every enable
    /// refetches data and refills the rows.
    /// </summary>
    public bool cacheInterfaceData = true;
    private bool initialized = false;

    /// <summary>
    /// Rows are kept in creation order, and on a refill data item i goes to row i.
    /// </summary>
    private List<WidgetWrapper<T>> rowsInstantiated = new List<WidgetWrapper<T>>();

    /// <summary>
    /// Each unset reference is looked up on this object. A missing required component logs an error
    /// and a missing hook only a warning.
    /// </summary>
    public virtual void InitWrappers()
    {

        if (rowToInstantiate == null)
        {
            rowToInstantiate = GetComponent<WidgetWrapper<T>>();
            if (rowToInstantiate == null)
            {
                Debug.LogError("No has puesto ningún WidgetWrapper para poder instanciar una componente del scroll view.");
            }
        }

        if (dataWrapper == null)
        {
            dataWrapper = GetComponent<DataWrapper<T>>();

            if (dataWrapper == null)
            {
                Debug.LogError("No has puesto ningún dataWrapper para poder instanciar una componente del scroll view.");
            }
        }


        if (initWidgetWrapper == null)
        {
            initWidgetWrapper = GetComponent<InitWidgetWrapper<T>>();

            if (initWidgetWrapper == null)
            {
                Debug.LogError("No has puesto ningún initWidgetWrapper para poder instanciar una componente del scroll view.");
            }
        }

        if (instantiatedWrapper == null)
        {
            instantiatedWrapper = GetComponent<InstantiatedWrapper<T>>();

            if (instantiatedWrapper == null)
            {
                Debug.LogWarning("No has puesto ningún instantiatedWrapper (Aunque no es necesario)");
            }
        }
    }

    private void OnEnable()
    {


        if (!initialized || !cacheInterfaceData)
        {
            InitWrappers();

            List<T> dataToFill = GetData();

            int count = 0;

            foreach (T purchase in dataToFill)
            {
                WidgetWrapper<T> row = null;

                // After the first build no rows are created. If there are 5 cached rows and 7
                // items, the last two items are only logged, and with fewer items the trailing
                // rows keep their old data.
                if (!initialized)
                {
                    row = (WidgetWrapper<T>)Instantiate(rowToInstantiate);
                }
                else
                {
                    if (rowsInstantiated.Count > count)
                    {
                        row = rowsInstantiated[count];
                        count++;
                    }
                    else
                    {
                        Debug.LogWarning(count + "Warning there is some errors getting the widget with " + purchase.ToString());
                    }
                }

                if(row != null)
                {
                    // The row is filled before it is moved and parented under this list.
                    InitWidget(row.gameObject, purchase);

                    row.transform.position = transform.position;
                    row.transform.parent = transform;

                    row.SetData(purchase);

                    UIStretch uiStretch = row.GetComponent<UIStretch>();

                    if (uiStretch != null)
                    {
                        uiStretch.container = gameObject;
                    }

                    if (!initialized)
                    {
                        // Only rows from the first build are cached, which keeps the list the same
                        // length as that first data set.
                        rowsInstantiated.Add(row);
                    }
                }


            }

            UITable uiTable = GetComponent<UITable>();
            if (uiTable != null)
            {
                // By default these run 0.1 and 0.5 seconds later.
                Invoke("RepositionNow", firstReposition);
                Invoke("RepositionNow", reposition);
            }

            initialized = true;
            // The hook receives the complete cached list after every build or refill.
            Instantiated(rowsInstantiated);
        }
    }

    public void RepositionNow()
    {
        UITable uiTable = GetComponent<UITable>();
        // Scheduled from OnEnable only when a UITable was found there.
        uiTable.repositionNow = true;
    }


    public void UpdateScrollViews()
    {
        // Refills each row from the data it stored, without fetching from the data source again.
        foreach (WidgetWrapper<T> widgeet in rowsInstantiated)
        {
            InitWidget(widgeet.gameObject, widgeet.GetData());
        }
    }

    public virtual void InitWidget(GameObject widget, T purchasable)
    {
        // These virtual defaults forward to the wrapper components found in InitWrappers.
        initWidgetWrapper.InitWidget(widget, purchasable);
    }

    public virtual List<T> GetData()
    {
        return dataWrapper.GetData();
    }

    public virtual void Instantiated(List<WidgetWrapper<T>> rows)
    {
        if (instantiatedWrapper != null)
        {

            instantiatedWrapper.Instantiated(rows);
        }
    }
}
