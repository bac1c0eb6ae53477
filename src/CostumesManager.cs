/*
 * Shows one costume at a time from a prefab list, stepping through them with horizontal swipes and
 * keeping a name label and a description label in step. Start creates only the first costume.
 * NextCostume creates each later costume the first time it is reached and reactivates it
 * afterwards, while PreviousCostume only toggles visibility. The index currentCostume and the
 * array costumesReferences hold that shared state, so one created instance is active at a time.
 */
using UnityEngine;

public class CostumesManager : InputGameObject
{
    public GameObject[] costumes;
    public UILabel costumeName;
    public UILabel costumeDescription;
    public string[] costumesNames;
    public string[] costumesDescriptions;

    int currentCostume = 0;
    /// <summary>
    /// Parallel to costumes; an entry stays null until that costume is first shown. Since the index
    /// starts at zero and moves by one, every index up to the furthest one reached has an instance.
    /// </summary>
    GameObject[] costumesReferences;

    void Start()
    {
        // With no prefabs there is nothing to show, so the component disables itself below instead
        // of building the array.
        if (costumes.Length > 0)
        {
            costumesReferences = new GameObject[costumes.Length];
            // Only index 0 is created here; NextCostume creates the rest on demand.
            costumesReferences[currentCostume] = Instantiate(costumes[currentCostume]) as GameObject;

            if (costumesNames.Length == 0)
            {
                Debug.Log("There isn't any added costume's name.");
            }
            else
            {
                costumeName.text = costumesNames[currentCostume];
            }

            if (costumesDescriptions.Length == 0)
            {
                Debug.Log("There isn't any added costume's description.");
            }
            else
            {
                costumeDescription.text = costumesDescriptions[currentCostume];
            }

            // Mismatched lengths are only logged; the navigation methods put empty text for
            // indices past the end of the names or descriptions arrays.
            if (costumes.Length != costumesNames.Length)
            {
                Debug.Log("No coincidence between costumes and costumes' names.");
            }

            if (costumes.Length != costumesDescriptions.Length)
            {
                Debug.Log("No coincidence between costumes and costumes' descriptions.");
            }

            if (costumeName == null)
            {
                Debug.Log("costumeName not assigned.");
            }

            if (costumeDescription == null)
            {
                Debug.Log("costumeDescription not assigned.");
            }
        }
        else
        {
            Debug.Log("There isn't any added costume.");
            this.enabled = false;
        }
    }

    public override void Touch(TouchInput _touchInput)
    {
        switch (_touchInput.EventType)
        {
            // A swipe right goes back one costume and a swipe left goes forward one.
            case TouchInput.TYPE.RIGHT:
                PreviousCostume();                
                break;
            case TouchInput.TYPE.LEFT:
                NextCostume();                
                break;
            default:
                break;
        }
    }


    public void NextCostume()
    {
        // Stops at the last costume rather than wrapping; with 3 costumes, a call at index 2 does
        // nothing.
        if (currentCostume < costumes.Length - 1)
        {            
            costumesReferences[currentCostume].SetActive(false);
            currentCostume++;
            // Example: at index 0 with nothing else created, the first call hides instance 0,
            // moves to 1 and instantiates prefab 1; a later return to 1 only reactivates that
            // instance.
            if (costumesReferences[currentCostume] == null)
            {
                costumesReferences[currentCostume] = Instantiate(costumes[currentCostume]) as GameObject;
            }
            else
            {
                costumesReferences[currentCostume].SetActive(true);
            }

            // With 3 costumes but 2 names, index 2 gets an empty name.
            if (currentCostume < costumesNames.Length)
            {                
                costumeName.text = costumesNames[currentCostume];
            }
            else
            {                
                costumeName.text = string.Empty;
            }

            if (currentCostume < costumesDescriptions.Length)
            {                
                costumeDescription.text = costumesDescriptions[currentCostume];
            }
            else
            {                
                costumeDescription.text = string.Empty;
            }
        }
    }

    public void PreviousCostume()
    {
        if (currentCostume > 0)
        {            
            costumesReferences[currentCostume].SetActive(false);
            currentCostume--;
            // No null check is needed here because every index below the current one was created
            // on the way forward.
            costumesReferences[currentCostume].SetActive(true);

            if (currentCostume < costumesNames.Length)
            {                
                costumeName.text = costumesNames[currentCostume];
            }
            else
            {                
                costumeName.text = string.Empty;
            }

            if (currentCostume < costumesDescriptions.Length)
            {                
                costumeDescription.text = costumesDescriptions[currentCostume];
            }
            else
            {
                costumeDescription.text = string.Empty;
            }
        }
    }
}
