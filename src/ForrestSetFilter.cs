/*
 * Marks spawn points (filter true) and the sets placed at them (filter false). A filter queues
 * itself with the shared ForrestSetGeneratorManager on Start, or again when its template is
 * re-enabled. The manager picks a set for it, and InitInstantated links the two both ways through
 * instantiated and forrestSetFilterParent. Hiding or destroying a filter clears its set's ItInUse
 * flag and hides the set, so the manager can reuse it. The static references are shared by every
 * instance and are resolved by the first Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForrestSetFilter
    : MonoBehaviour, IReset
{
    public const float UD_LENGTH = 3.0f;
	/// <summary>
	/// NO_VALUE turns off a bound or flag. The int flags below take HAVE_TO_BE, CANT_BE or MIGHT_BE
	/// and are compared by the manager's CheckUnitaryAssert, where MIGHT_BE on either side always
	/// matches.
	/// </summary>
	public const int NO_VALUE			= -1;
	public const int HAVE_TO_BE			= 1;
	public const int CANT_BE			= 0;
	public const int MIGHT_BE			= 2;
	
    #region Variables tool settable
    public bool adjustGizmosWithMustBe = true;
	public bool drawGizmos = true;
	public int		id;
	public bool		filter;
	/// <summary>
	/// On a filter these bounds enclose the candidate set's own values: the filter's min must be at
	/// most the set's min, and its max at least the set's max.
	/// </summary>
	public float 	minXExtension = NO_VALUE;
	public float 	maxXExtension = NO_VALUE;
	public float 	minZExtension = NO_VALUE;
	public float 	maxZExtension = NO_VALUE;
	public float	minHeight = NO_VALUE;
	public float 	maxHeight = NO_VALUE;
	/// <summary>
	/// These are checked against the player's current speed and multiplier level before any set is
	/// searched.
	/// </summary>
	public int		minVelocity = NO_VALUE;
	public int 		maxVelocity = NO_VALUE;
	public int		minLevel = NO_VALUE;
	public int 		maxLevel = NO_VALUE;
	/// <summary>
	/// cantBe rejects candidates with a matching ID. A non-empty mustBe makes the manager pick one
	/// of these entries instead of searching.
	/// </summary>
	public List<ForrestSetFilter>  cantBe;
	public List<ForrestSetFilter>  mustBe;
	public int		insideRoad;
    public bool     isTemplate;
	/// <summary>
	/// A candidate is accepted only if it shares at least one value with this list, or if either
	/// list is null or empty.
	/// </summary>
	public int[]	scenery		= null;
    #endregion

    #region Variables run time settable
    public ForrestSetFilter instantiated;
    public ForrestSetFilter forrestSetFilterParent;
    #endregion

	public int		ramp;
	public int		coin;
	public int		road;
	public int		passDown;
    public int		passNormal;
    public int		passUp;
    public int      powerUp;
    public int      dailyChallenge;
    public int      canMove;

	private float 	zDistance;
    /// <summary>
    /// Skips re-queueing on the first OnEnable, because Start already queues filters then.
    /// </summary>
    private bool first = true;

    #region Variables bajadas de ForrestManager
    protected static Transform          mForrestControl;
    private static ForrestSetGeneratorManager forrestSetGeneratorManager;
    private ForrestSetFilter[]          forrestSetTemplatesFilters;
    #endregion  


	// Use this for initialization
	public virtual void Start(){
		// These statics are shared, so only the first instance looks them up.
		if(mForrestControl == null){
			mForrestControl = SceneAssembler.GetInstance().GetForrestTransform();
            forrestSetGeneratorManager = Camera.main.GetComponent<ForrestSetGeneratorManager>();   
		}
        AddToInstanciateSet();
	}
	
    public void AddToInstanciateSet() {
        if (filter) {
            forrestSetGeneratorManager.AddInstanciateSet(this); 
        }
        else if (renderer == null) {       // Aquí se comprueba un null 
        }
    }

	public void OnEnable(){
        if (!filter) {
            // When a template is re-enabled after its first activation, every child filter,
            // including inactive ones, is reset and queued again so that it gets a fresh set.
            if (!first && isTemplate) {
                if (forrestSetTemplatesFilters==null) {
                    forrestSetTemplatesFilters = GetComponentsInChildren<ForrestSetFilter>(true);
                }
                foreach (ForrestSetFilter forrestSetFilter in forrestSetTemplatesFilters) {
                    if (forrestSetFilter.filter) {
                        forrestSetFilter.ForrestReset();
                        forrestSetFilter.AddToInstanciateSet(); 
                    }
                }
            }
            first = false;
        }
    }

    /// <summary>
    /// Forwards visibility up to the filter that placed this set.
    /// </summary>
    public virtual void OnBecameVisible() {
        if (forrestSetFilterParent != null) {
            forrestSetFilterParent.OnBecameVisible();
        }
    }

    void OnDestroy() {
        HideInstanciated();
    }

    /// <summary>
    /// Releases the linked set for reuse by the manager's pool search and hides it.
    /// </summary>
    public void HideInstanciated() {
        if (instantiated != null) {
            instantiated.GetComponent<ForrestKarma>().ItInUse = false;
            instantiated.ForrestHide();
        }
    }

    /// <summary>
    /// Each filter holds at most one set. A second link is refused with a log until ForrestReset
    /// clears instantiated.
    /// </summary>
    public virtual void InitInstantated(ForrestSetFilter forrestSetFilter) {
        if (instantiated != null) {
            Debug.Log(instantiated.name + " Error instantiated Just created " + forrestSetFilter.name);
        } else {
            instantiated = forrestSetFilter;
            instantiated.SetForrestSetFilterParent(this);
        }
    }

    #region IReset implementation
    public virtual void ForrestReset() {
        ActiveChilds(true);
        if (filter) {
            instantiated = null;
        } else if (powerUp != 1 && coin != 1) { // solo hay que hacer esto en el set, no en el filter
            EnableColliders();
        }
    }

    public virtual void Respawn() {
        if (filter) {
        } else if (forrestSetFilterParent != null) {
            forrestSetFilterParent.Respawn();
        }
	}
    #endregion

	/// <summary>
	/// Searches inactive children too, so that disabled colliders nested anywhere are restored.
	/// </summary>
	public void EnableColliders(){
		BoxCollider [] coliders = GetComponentsInChildren<BoxCollider>(true);
		foreach(BoxCollider box in coliders){
			if(!box.enabled) {
				box.enabled = true;
			}
		}
		MeshCollider [] coliders2 = GetComponentsInChildren<MeshCollider>(true);
		foreach(MeshCollider box in coliders2){
			if(!box.enabled) {
				box.enabled = true;
			}
		}
	}

    #region IReset implementation
    /// <summary>
    /// Templates also release the sets that were placed by their child filters.
    /// </summary>
    public virtual void ForrestHide() {
        ActiveChilds(false);
        if (isTemplate) { // Para ocultar los sets hijos que se hayan instanciado.
            if (forrestSetTemplatesFilters == null) {
                forrestSetTemplatesFilters = GetComponentsInChildren<ForrestSetFilter>(true);
            }
            foreach (ForrestSetFilter forrestSetFilter in forrestSetTemplatesFilters) {
                if (forrestSetFilter.filter) {
                    forrestSetFilter.HideInstanciated();
                } else {

                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Toggles this whole GameObject, not only its children.
    /// </summary>
    public void ActiveChilds(bool _active){
		gameObject.SetActive(_active);
	}

    public void SetForrestSetFilterParent(ForrestSetFilter _forrestSetFilterParent) {
        forrestSetFilterParent = _forrestSetFilterParent;
    }

    public void SetID(int id) {
        this.id = id;
    }

    public int GetID() {
        return id;
    }

    public virtual void Reposition() {
    }
}
