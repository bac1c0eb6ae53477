/*
 * Base class for collectible power-ups. It exposes id, type and subtype through the data
 * interfaces and stores its duration as the item value. Awake caches the child renderers and loads
 * the duration from the scene values indexed by id, so id must be set before Awake runs. A trigger
 * contact plays the pickup particle and hides the renderers, and enabling restores the renderers
 * and collider. Subclasses override ApplyPowerUp; the reset hooks do nothing here.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour, IPowerUp, IData, IItem, IReset
{
    public int id;
    public int type;
    public int subType;

    public float duration = 5.0f;
    public Vector3 particlesOffset = new Vector3(1.5f, 1f, 0.5f);

    #region privates
    private Renderer[] childrenRenderers;
    #endregion

    #region "IPowerUp"

    public int GetID() { return id; }
    public void SetID(int _id) { id = _id; }

    #endregion

    #region "IData"


    /// <summary>
    /// Constants.GameItemDataType
    /// </summary>
    public int GetDataType() { return type; }
    public void SetDataType(int _dataType) { type = _dataType; }
    public int GetDataSubtype() { return subType; }
    public void SetDataSubtype(int subType) { this.subType = subType; }

    #endregion

    #region "IItem"

    public float GetItemValue() { return duration; }
    public void SetItemValue(float _value) { duration = _value; }

    #endregion

    #region Unity Functions

    void Reset()
    {
        duration = 5.0f;
        particlesOffset = new Vector3(1.5f, 1f, 0.5f);
    }

    protected virtual void Awake()
    {
        childrenRenderers = GetComponentsInChildren<Renderer>();

        // Overwrites the inspector duration, so the default of 5 holds only until Awake.
        SetItemValue(SceneAssembler.GetInstance().GetValue(GetID()));
    }

    void OnTriggerEnter()
    {
        SceneAssembler.GetInstance().GetEffectsManagerScript().pickupPowerupEffect.ActivateParticle(transform.position + particlesOffset);

        for (int i = 0, len = childrenRenderers.Length; i < len; i++)
        {
            childrenRenderers[i].enabled = false;
        }
    }

    void OnEnable()
    {
        if (childrenRenderers != null)
        {
            for (int i = 0, len = childrenRenderers.Length; i < len; i++)
            {
                childrenRenderers[i].enabled = true;
            }
        }
        collider.enabled = true;
    }
    #endregion

    #region public functions

    public virtual void ForrestHide()
    {
    }

    public virtual void ForrestReset()
    {
    }

    public virtual void ApplyPowerUp()
    {
        Debug.Log(name + " ApplyPowerUp");
    }

    #endregion

}
