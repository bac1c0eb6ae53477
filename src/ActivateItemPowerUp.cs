/*
 * Handles a pickup in the level that, on trigger contact, plays the pickup particle, hides its
 * child renderers and activates an item through the items manager. Before activating, it
 * deactivates any removable power-up still running. It then reports achievement actions. When
 * trackUserAction is set and a ForrestSetFilterPowerUp sits on the same object, it also sends an
 * analytics event and raises the module's powerup count. The hidden state is remembered in
 * restorePowerUp, so re-enabling the object shows it again. Start must run before any trigger,
 * since it fills the renderer array the trigger loop reads.
 */
using UnityEngine;

public class ActivateItemPowerUp : MonoBehaviour {

    /// <summary>
    /// When either flag is set, ActivateItem receives both localPosition and localEulerAngles, so
    /// setting only one of the flags still passes both vectors.
    /// </summary>
    public bool setLocalPosition = false;
    public bool setLocalRotation = false;

    public ItemsManager.ItemType itemToActivate = ItemsManager.ItemType.football_ball;
    public Vector3 localPosition = Vector3.zero;
    public Vector3 localEulerAngles = Vector3.zero;

    /// <summary>
    /// Added to the pickup's world position to place the particle; Reset restores the same default.
    /// </summary>
    public Vector3 particlesOffset = new Vector3(1.5f, 1f, 0.5f);
    public bool trackUserAction = false;

    private ForrestSetFilterPowerUp filterPowerup;
    
    #region privates

    private Renderer[] childrenRenderers;
    /// <summary>
    /// Set by a pickup and cleared by OnEnable after it restores the renderers and collider, so an
    /// object that was never picked up is left untouched when enabled.
    /// </summary>
    private bool restorePowerUp = false;

    #endregion

    #region Unity Functions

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
         
        // Both the static flag and the stored reference must hold, so no deactivation is attempted
        // when the flag is set but no removable power-up is registered.
        if (SceneAssembler.thereIsAPowerupActive && SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive != null)
        {
            SceneAssembler.GetInstance().GetItemsManager().DeactivateRemovablePowerUp();
        }

        if (setLocalPosition || setLocalRotation)
        {
            SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int)itemToActivate, localPosition, localEulerAngles);
        }
        else
        { 
            SceneAssembler.GetInstance().GetItemsManager().ActivateItem((int)itemToActivate);
        }

        // Track achievement
        AchievementProgressManager.GetInstance().ActionGetAPowerUp();
        // Item types without a case here count only toward the generic power-up achievement above.
        switch (itemToActivate)
        {
            case ItemsManager.ItemType.shrimp_net:
                AchievementProgressManager.GetInstance().ActionGetAShrimpNet();
                break;
            case ItemsManager.ItemType.x2_traveled_distance:
                AchievementProgressManager.GetInstance().ActionGetAX2();
                break;
            case ItemsManager.ItemType.hang_glider:
                AchievementProgressManager.GetInstance().ActionGetAHanGlider();
                break;
        }

        if(trackUserAction)
        {
            // The component lookup is cached on the first tracked pickup; if the component is
            // absent, nothing is tracked and the lookup repeats on later pickups.
            if (!filterPowerup)
            {
                filterPowerup = GetComponent<ForrestSetFilterPowerUp>();
            }

            if (filterPowerup)
            {
                SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetAPowerUp(true, name);
                SceneAssembler.GetInstance().GetLevelManagerScript().powerupsInThisModule++;
                filterPowerup.powerupGotten = true;
            }
        }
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
