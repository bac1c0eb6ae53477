/*
 * Singleton that turns the Facebook scoreboard into a series of runners, one FacebookGuyControl at
 * a time, each standing for a friend whose score lies ahead of the current run. GetReadyToSpawn
 * copies the scoreboard without the logged-in user and starts an index at the end of that list.
 * Spawn asks NextFacebookGuyData for the next friend, reusing or loading the one runner instance
 * and leaving it waiting. CheckSolreniaToSpawn later calls SpawnNow once the gap in points is
 * small enough, placing the runner ahead of forrest. Login, logout and score-query events from
 * FacebookIntegrationManager lead to Init, Clean and GetReadyToSpawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FacebookGuyManager
{
    private class FBGuyDAO
    {
        public FBUserDAO user;
        public float score;

        public override string ToString()
        {
            return string.Format("[FBGuyDAO] (" + user + " - " + score + ")");
        }
    }

    private const int FACEBOOK_MAX_FBGUYS_COUNT = 100;
    /// <summary>
    /// Used both as a time span in CheckSolreniaToSpawn and as a points margin in Respawn.
    /// </summary>
    private const float MAX_SOLRENIA_LIFETIME_IN_SECONDS = 100;

    /// <summary>
    /// The single runner instance, created by LoadSolrenia and reused for each friend.
    /// </summary>
    private FacebookGuyControl solrenia = null;

    private List<FBGuyDAO> fbGuys;
    /// <summary>
    /// Score of the friend last spawned; Spawn only accepts a friend scoring above it.
    /// </summary>
    private float points;

    public event System.Action<int> TargetCounterOvertakeFbFriend;

    /// <summary>
    /// Next scoreboard index to read; it counts down, and 0 or below is treated as the list being
    /// used up.
    /// </summary>
    private int lastSolreniaIndex;
    private FBGuyDAO lastSolrenia;

    private static FacebookGuyManager facebookGuyManager = null;
    public static FacebookGuyManager Instance
    {
        // Created lazily; Clean sets it back to null, so the next access builds a fresh,
        // uninitialized manager.
        get
        {
            if (facebookGuyManager == null)
            {
                facebookGuyManager = new FacebookGuyManager();
            }
            return facebookGuyManager;
        }
    }

    /// <summary>
    /// Set when a runner has been prepared by Spawn or Respawn and is waiting for
    /// CheckSolreniaToSpawn or SpawnNow to place it.
    /// </summary>
    private bool isAwaitingToSpawn;

    private bool initialized = false;

    public void Init()
    {
        lastSolreniaIndex = 0;
        initialized = true;
        FacebookIntegrationManager.Instance.OnLoggedInEvent += OnLogged;
        FacebookIntegrationManager.Instance.OnLogoutEvent += Clean;
        FacebookIntegrationManager.Instance.OnQueryScoresEvent += GetReadyToSpawn;
    }

    /// <summary>
    /// A failed or ended login drops the scoreboard copy, restarts and then tears down the
    /// singleton.
    /// </summary>
    void OnLogged(bool logged)
    {
        if (!logged)
        {
            fbGuys = null;
            Reset();
            Clean();
        }
    }

    /// <summary>
    /// Static so it can be subscribed to the logout event directly; it unsubscribes all three
    /// handlers, destroys the runner and drops the singleton.
    /// </summary>
    public static void Clean()
    {
        if (facebookGuyManager != null)
        {
            FacebookIntegrationManager.Instance.OnLoggedInEvent -= facebookGuyManager.OnLogged;
            FacebookIntegrationManager.Instance.OnLogoutEvent -= Clean;
            FacebookIntegrationManager.Instance.OnQueryScoresEvent -= facebookGuyManager.GetReadyToSpawn;
            facebookGuyManager.ClearCurrentSolrenia();
            facebookGuyManager.lastSolrenia = null;
        }
        facebookGuyManager = null;
    }

    /// <summary>
    /// The first call subscribes to the events and asks for Facebook data; later calls restart from
    /// the end of the list with points at 0.
    /// </summary>
    public void Reset()
    {
        if (!initialized)
        {
            this.Init();
            FacebookIntegrationManager.Instance.LoadFacebookData();
        }
        else
        {
            this.lastSolreniaIndex = fbGuys != null ? fbGuys.Count - 1 : 0;
            this.lastSolrenia = null;
            this.points = 0;
            GetReadyToSpawn();
        }
    }

    public FacebookGuyControl LoadSolrenia()
    {
        if (solrenia == null)
        {
            // Instancio al facebook guy
            GameObject solreniaGameObject = Resources.Load("Facebook/FacebookGuy") as GameObject;
            solreniaGameObject = UnityEngine.Object.Instantiate(solreniaGameObject) as GameObject;
            this.solrenia = solreniaGameObject.GetComponent<FacebookGuyControl>();
        }
        return this.solrenia;
    }

    public void ClearCurrentSolrenia()
    {
        if (solrenia != null)
        {
            UnityEngine.Object.Destroy(this.solrenia.gameObject);
        }
    }

    public void GetReadyToSpawn()
    {
        this.points = 0;
        List<FBUserDAO> newFbGuys = FacebookIntegrationManager.Instance.GetScoreboard();
        // Without a scoreboard the current list and index are left as they were.
        if (newFbGuys != null)
        {
            if (fbGuys != null)
            {
                fbGuys.Clear();
                fbGuys = null;
            }
            fbGuys = new List<FBGuyDAO>();

            for (int i = 0, l = newFbGuys.Count; i < l; i++)
            {
                FBGuyDAO newFbGuyDAO = new FBGuyDAO();
                FBUserDAO userDAO = newFbGuys[i];
                // The logged-in user is left out so the player never races their own score.
                if (!userDAO.id.Equals(FB.UserId))
                {
                    newFbGuyDAO.user = userDAO;
                    newFbGuyDAO.score = userDAO.score;
                    this.fbGuys.Add(newFbGuyDAO);
                }
            }

            lastSolreniaIndex = fbGuys.Count - 1;
            Spawn();
        }
    }


    public bool Spawn()
    {
        bool spawned = false;
        FBGuyDAO fbGuyData = NextFacebookGuyData();
        // A friend is taken only when their score beats the previous one; when nothing is left the
        // runner is dropped or destroyed and waiting stops.
        if (fbGuyData != null && fbGuyData.score > points)
        {
            this.isAwaitingToSpawn = true;
            this.points = fbGuyData.score;
            this.solrenia = this.LoadSolrenia();
            this.solrenia.Init(fbGuyData.user, fbGuyData.score);
            this.solrenia.isAlive = false;
            this.lastSolrenia = fbGuyData;
            this.ShowNewAvatar(fbGuyData.user.texture, fbGuyData.user.name);
            spawned = true;
        }
        else if (lastSolrenia != null && lastSolreniaIndex <= 0)
        {
            lastSolrenia = null;
            isAwaitingToSpawn = false;
        }
        else if (lastSolreniaIndex <= 0)
        {
            this.ClearCurrentSolrenia();
            isAwaitingToSpawn = false;
        }
        return spawned;
    }

    public void CheckSolreniaToSpawn(float forrestVelocityZ)
    {
        if (isAwaitingToSpawn)
        {
            float lastSolreniaScore = lastSolrenia != null ? lastSolrenia.score : 0;
            float currentPoints = SceneAssembler.GetInstance().GetScoreScript().ScoreValue;
            float maxLifetimeInSec = MAX_SOLRENIA_LIFETIME_IN_SECONDS;
            int endlessMult = SceneAssembler.GetInstance().GetMultiplierValue(false);
            // Eje x * Eje y = Eje z / Tiempo (Eje y / Eje x = Tiempo)
            float forrestSpeed = forrestVelocityZ * maxLifetimeInSec * endlessMult;
            // se despierta cuando comparte la misma vel z que el forrest para la distancia de los puntos restantes
            if (lastSolreniaScore - currentPoints < forrestSpeed)
            {
                this.SpawnNow();
            }
        }
    }

    public void SpawnNow()
    {
        if (this.isAwaitingToSpawn)
        {
            this.isAwaitingToSpawn = false;
            this.solrenia = this.LoadSolrenia();
            this.solrenia.Init(lastSolrenia.user, lastSolrenia.score);
            // The runner starts at x 4.5, the centre of lane 2, zOffset units ahead of forrest.
            this.solrenia.transform.position = new Vector3(4.5f, 1, this.solrenia.forrest.position.z + this.solrenia.zOffset);
            this.solrenia.transform.rotation = new Quaternion(0, 0, 0, solrenia.transform.rotation.w);
            this.solrenia.initialY = 0;
            this.solrenia.isAlive = true;
            this.solrenia.ChangeAnimationState(0);
            this.solrenia.ResetCollider();
        }
    }

    /// <summary>
    /// Example: a friend at 5000 is brought back only while the score is below 4900.
    /// </summary>
    public void Respawn()
    {
        float solreniaScore = this.solrenia.GetPoints();
        if (SceneAssembler.GetInstance().GetScoreScript().ScoreValue < solreniaScore - MAX_SOLRENIA_LIFETIME_IN_SECONDS)
        {
            this.isAwaitingToSpawn = true;
            this.solrenia = this.LoadSolrenia();
            this.SpawnNow();
        }
    }

    private FBGuyDAO NextFacebookGuyData()
    {
        if (ConnectionUtils.ThereIsConnection())
        {
            Score sm = SceneAssembler.GetInstance().GetScoreScript();
            if (fbGuys != null && sm != null)
            {
                int currentPoints = sm.ScoreValue + 600;
                // lastSolrenia may end up with a score at or below that margin if the list runs out.
                while (lastSolreniaIndex >= 0 && (lastSolrenia == null || lastSolrenia.score <= currentPoints))
                {
                    lastSolrenia = fbGuys [lastSolreniaIndex];
                    lastSolreniaIndex--;
                }
            }
        }
        else
        {
            // Without a connection the scoreboard state is wiped and the singleton torn down;
            // lastSolrenia was cleared just before, so null is returned.
            fbGuys = null;
            this.lastSolreniaIndex = 0;
            this.lastSolrenia = null;
            this.points = 0;
            Clean();
        }
        return lastSolrenia;
    }

    /// <summary>
    /// Raises TargetCounterOvertakeFbFriend with a count of 1, and only logs when something is
    /// subscribed.
    /// </summary>
    public void IncrementCounter(string log)
    {
        if (TargetCounterOvertakeFbFriend != null)
        {
            Debug.Log("Target counter new avatar: " + log);
            TargetCounterOvertakeFbFriend(1);
        }
    }

    public void ShowNewAvatar(Texture texture, string name)
    {
        // Expects the runner to have a "FacebookAvatar" child holding "AvatarPhoto" and
        // "AvatarName"; parts not found or values that are null are left unchanged.
        Transform myFacebookAvatar = solrenia.transform.FindChild("FacebookAvatar");
        if (myFacebookAvatar != null)
        {
            Transform myAvatarPhotoTransform = myFacebookAvatar.FindChild("AvatarPhoto");
            Transform myAvatarNameTransform = myFacebookAvatar.FindChild("AvatarName");

            if (myAvatarPhotoTransform != null && texture != null)
            {
                myAvatarPhotoTransform.renderer.material.mainTexture = texture;
                myAvatarPhotoTransform.renderer.enabled = true;
            }
            if (myAvatarNameTransform != null && name != null)
            {
                myAvatarNameTransform.GetComponent<TextMesh>().text = name;
                myAvatarNameTransform.renderer.enabled = true;
            }
            ShowAvatar(true);
        }
    }

    public void ShowAvatar(bool visible)
    {
        // Called from the runner when it pulls ahead or drops back, toggling the photo and name
        // renderers together.
        FacebookGuyControl f = solrenia;
        if (f != null)
        {
            Transform myFacebookAvatar = f.transform.FindChild("FacebookAvatar");
            if (myFacebookAvatar != null)
            {
                Transform myAvatarPhotoTransform = myFacebookAvatar.FindChild("AvatarPhoto");
                Transform myAvatarNameTransform = myFacebookAvatar.FindChild("AvatarName");

                if (myAvatarPhotoTransform != null && lastSolrenia != null)
                {
                    // Photo and name are always taken from lastSolrenia, not from what ShowNewAvatar
                    // last set.
                    myAvatarPhotoTransform.renderer.material.mainTexture = lastSolrenia.user.texture;
                    myAvatarPhotoTransform.renderer.enabled = visible;
                }
                if (myAvatarNameTransform != null && lastSolrenia != null)
                {
                    myAvatarNameTransform.GetComponent<TextMesh>().text = lastSolrenia.user.name;
                    myAvatarNameTransform.renderer.enabled = visible;
                }
            }
        }
    }

    public bool ThereAreMoreFreds()
    {
        // True while a friend is recorded in lastSolrenia; Spawn clears it once the list is used
        // up.
        return !(lastSolrenia == null);
    }
}
