/*
 * Plain helper that precaches forest sets behind the loading menu and reports completion to an
 * InitLauncher. LoadContents shows the loading GUI and runs the Loading coroutine on the generator
 * component, because this class cannot start coroutines itself. The coroutine preloads the GUI,
 * moves the progress bar to 10% and then 50% with short waits, precaches every filter and finally
 * calls LoadFinished.
 */
using UnityEngine;
using System.Collections;

public class InitLoadContent
{

    public ForrestSetGeneratorManager forrestSetGeneratorManager;
    public ForrestSetFilter[] forrestSetFilters;

    UIProgressBar cachedProgressBar;

    public void LoadContents(InitLauncher initLauncher)
    {
        // If the main camera has no generator either, nothing is shown or loaded, and LoadFinished
        // is never called.
        if (forrestSetGeneratorManager == null)
        {
            forrestSetGeneratorManager = Camera.main.GetComponent<ForrestSetGeneratorManager>();
        }
        if (forrestSetGeneratorManager != null)
        {
            GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_LOADING);
            forrestSetGeneratorManager.StartCoroutine(Loading(initLauncher)); // We have to start a live Coroutine with StartCoroutine
        }
    }

    IEnumerator Loading(InitLauncher initLauncher)
    {
        GUIManager.GetInstance().PreloadGUI();

        UpdatePercentage(0.1f);
        yield return new WaitForSeconds(0.05f);

        if (forrestSetGeneratorManager != null )
        {
            int setListLength = forrestSetFilters != null ? forrestSetFilters.Length : 0;

            if (forrestSetFilters != null && setListLength > 0)
            {
                // Progress moves to 50% after the set at half the count. For 5 filters that is
                // index 2, and for 1 filter it is index 0.
                int divisionForLoading = setListLength / 2;

                for (int loopIndex = 0; loopIndex < forrestSetFilters.Length; loopIndex++)
                {
                    forrestSetGeneratorManager.PrecacheForrestSet(forrestSetFilters[loopIndex]);

                    if (loopIndex == divisionForLoading)
                    {
                        UpdatePercentage(0.5f);
                        yield return new WaitForSeconds(0.05f);
                    }
                }
            }
            else
            {
                Debug.LogWarning("InitLoadContent: There is no sets to instantiate in " + 
                    "the ForrestSetFilters list");
            }
        }

        // Completion is reported even when there were no filters to precache.
        if (initLauncher != null)
            initLauncher.LoadFinished();
    }

    public void UpdatePercentage(float percentage)
    {
        // The returned bar is kept and passed back in, so later updates can reuse it.
        cachedProgressBar = GUIManager.GetInstance().UpdateLoadingPercentage(percentage, cachedProgressBar);
    }
}
