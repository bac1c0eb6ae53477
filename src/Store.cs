/*
 * On Start, shows its test context. ShowStore acts only on CONTEXT_TEST: it loads
 * LoadDefaultData(0) into the ListView on contextTest through an ArrayAdapterPowerUpTest, then
 * activates that root. Other context values are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Store : MonoBehaviour, IStore
{
    public const int CONTEXT_TEST = -3;
    public const int CONTEXT_NO_COIN_PREMIUM = -2;
    public const int CONTEXT_NO_COIN = -1;
    public const int CONTEXT_POWER_UPS = 0;
    public const int CONTEXT_CHARACTER = 1;
    public const int CONTEXT_COINS = 2;
    public const int CONTEXT_COINS_PREMIUM = 3;

    public UIRoot contextTest;

    public void Start()
    {
        test();
    }

    public void ShowStore(int _context)
    {
        switch (_context)
        {
            case CONTEXT_TEST:
                ShowTest();
                break;
            default:
                break;
        }
    }

    public void DismissStore()
    {
        contextTest.gameObject.SetActive(true);
    }

    public void Buy(IPurchasable purchase)
    {
    }

    public void ShowTest()
    {
        if (contextTest != null)
        {
            ListView listview = contextTest.GetComponent<ListView>();
            List<IPurchasable> list = GlobalPurchaseManager.Instance.LoadDefaultData(0);
            ArrayAdapterPowerUpTest adapter = new ArrayAdapterPowerUpTest();

            // The adapter is set before the data, and the grid is built last, once both are in
            // place.
            listview.SetAdapter(adapter);
            listview.SetData(list);
            listview.InitGrid();
            contextTest.gameObject.SetActive(true);
        }
    }

    public void test()
    {
        ShowStore(CONTEXT_TEST);
    }
}
