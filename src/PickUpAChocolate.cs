/*
 * A chocolate pickup that, on trigger contact, plays its particle, hides its child renderers and
 * adds one coin and one bonbon to the score. It also starts the chocolate timer and counts toward
 * the power-up achievement. Re-enabling the object shows the renderers and collider again, but
 * only if it had been picked up.
 */
using UnityEngine;

public class PickUpAChocolate : MonoBehaviour
{
    #region public
	
    public Vector3 particlesOffset = new Vector3(1.5f, 1f, 0.5f);
	public GameObject pickupChocolateEffect;

    #endregion
    #region private
    /// <summary>
    /// Filled in Start; OnTriggerEnter reads it without a null check, so Start must run before the
    /// first contact.
    /// </summary>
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
        SceneAssembler.GetInstance().GetEffectsManagerScript().pickUpChocolateEffect.ActivateParticle(transform.position + particlesOffset);

        for (int i = 0, len = childrenRenderers.Length; i < len; i++)
        {
            childrenRenderers[i].enabled = false;
        }
        restorePowerUp = true;

		SceneAssembler.GetInstance().AddCoin(1, 1);
		SceneAssembler.GetInstance().GetScoreScript().Bonbons += 1;
        ChocolateTimerManager.GetInstance().StartChocolateTimer();
		// Track achievement
		AchievementProgressManager.GetInstance().ActionGetAPowerUp();
		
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

            restorePowerUp = false;
        }
    }
    #endregion
}
