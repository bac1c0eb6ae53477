/*
 * When anything enters its trigger, the box plays the pickup particle effect at its position plus
 * particlesOffset, hides every child renderer and calls ConsumeItemSimple with -1 for the mystery
 * box id. restorePowerUp records the pickup, so the next OnEnable turns the renderers and collider
 * back on. Start must run before a trigger, since it fills the renderer array.
 */
using UnityEngine;

public class PickUpAMisteryBox : MonoBehaviour
{
    #region public
    public Vector3 particlesOffset = new Vector3(1.5f, 1f, 0.5f);

    #endregion
    #region private
    private Renderer[] childrenRenderers;
    private bool restorePowerUp = false;
    #endregion
    #region unity functions

    void Reset()
    {
        particlesOffset = new Vector3(1.5f, 1f, 0.5f);
    }

    protected virtual void Start()
    {
        childrenRenderers = GetComponentsInChildren<Renderer>();
    }

    void OnTriggerEnter()
    {
        SceneAssembler.GetInstance().GetEffectsManagerScript().pickupPowerupEffect.ActivateParticle(transform.position + particlesOffset);

        for (int i = 0, len = childrenRenderers.Length; i < len; i++)
        {
            childrenRenderers[i].enabled = false;
        }
        restorePowerUp = true;

        // Use one Mistery box item
        GlobalItemManager.Instance.ConsumeItemSimple(GlobalItemManager.DB_ID_MISTERY_BOX, -1);
    }

    void OnEnable()
    {
        if (restorePowerUp)
        {
            if (childrenRenderers != null)
            {
                for (int i = 0, len = childrenRenderers.Length; i < len; i++)
                {
                    childrenRenderers[i].enabled = true;
                }
            }
            collider.enabled = true;

            // Cleared so later enables with no pickup in between leave renderers and collider
            // unchanged.
            restorePowerUp = false;
        }
    }
    #endregion
}
