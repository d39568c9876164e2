/*
 * Single-player race against an AI car, started from a trigger. ShadyDealerStart spawns a stripped
 * copy of a locked car with ShadyDealer and a NavMeshAgent added. When the player accepts, it
 * disconnects from Photon, counts down and sends that car to a finish checkpoint. ShadyDealer
 * tunes the agent each frame against the player's distance to that point, unless willWin is set,
 * and mirrors its pose onto a separate graphics object. ShadyDealerEnd reports the player or the
 * AI car reaching the finish to RaceFinished, which unlocks the car on a win or counts the loss
 * and respawns it.
 */
using UnityEngine;
using System.Collections;

public class ShadyDealer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used by StartCountdown and StartRace, so one dealer car per scene is
    /// assumed.
    /// </summary>
    public static ShadyDealer SP;

    private NavMeshAgent agent;
    private VehicleGraphics graphics;
    public bool willWin;
    private Transform graphicTransCopy;
    private bool racing;
    private float lastDiff;

    void Awake()
    {
        SP = this;
        // Kinematic so that the NavMeshAgent, not physics, moves the body.
        rigidbody.isKinematic = true;
        graphics = GetComponent<VehicleGraphics>();
        // The "AI" tag is how ShadyDealerEnd tells this car from the player.
        gameObject.tag = "AI";
        // ShadyDealerStart adds a new ShadyDealer after each loss, so this check runs again with
        // the updated loss count.
        if (ShadyDealerStart.shouldWinShadyDealer)
        {
            willWin = true;
            Debug.Log("IAPmustWinShady=" + ShadyDealerStart.shouldWinShadyDealer);
        }
        else if (ShadyDealerStart.lostShadyDealer > 5)
        {
            int tries = ShadyDealerStart.lostShadyDealer;
            // Integer Range excludes its top, so on level 3 rand is 5..12. With 8 losses, willWin
            // is set when rand is 5, 6 or 7.
            int rand = Application.loadedLevel + Random.Range(2, 7 + Application.loadedLevel);
            if (rand < tries)
                willWin = true;
            Debug.Log("willWin: " + willWin + " tries=" + tries + " rand=" + rand);
        }
        else
            Debug.Log("willWin:" + willWin + "  ShadyDealerStart.lostShadyDealer=" + ShadyDealerStart.lostShadyDealer);
    }

    void Start()
    {
        // The graphics object is a sibling under the same parent, not a child. FixedUpdate copies
        // the car's pose onto it.
        GameObject graphicTransGO = new GameObject("ShadyGraphics");
        graphicTransCopy = graphicTransGO.transform;
        graphicTransCopy.parent = transform.parent;
        graphicTransCopy.localPosition = Vector3.zero;
        graphicTransCopy.localRotation = Quaternion.identity;

        Wheel[] wheels = transform.GetComponentsInChildren<Wheel>();
        for (int i = wheels.Length - 1 ; i >= 0 ; i--)
        {
            wheels[i].transform.parent = graphicTransCopy;
        }

        Transform meshTrans = transform.Find("mesh");
        meshTrans.parent = graphicTransCopy;
        meshTrans.localPosition = Vector3.zero;

        // Going from the last child keeps the indices valid while each reparent removes one child.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            transform.GetChild(i).parent = graphicTransCopy;
        }
    }

    void OnDestroy()
    {
        // The copy is not a child, so without this it would outlive the car.
        if (graphicTransCopy != null)
            Destroy(graphicTransCopy.gameObject);
    }

    public void Go(Vector3 position)
    {
        if (ShadyDealerStart.shouldWinShadyDealer)
        {
            Debug.Log("HAD BOUHGT SHOULDWIN!");
            willWin = true;
        }
        // The agent is added after this component in SetupShady, so it is looked up here at race
        // time rather than in Awake.
        agent = transform.parent.GetComponentInChildren<NavMeshAgent>();
        racing = true;
        agent.SetDestination(position);
    }

    void Update()
    {
        if (!racing)
            return;
        GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
        if (playerGO == null)
            return;
        Transform playerTrans = playerGO.transform;
        float distance = Vector3.Distance(agent.destination, transform.position);
        float distanceToPlayer = Vector3.Distance(agent.destination, playerTrans.position);
        if (!willWin)
        {
            // finalDiff is how far the player's distance to the goal exceeds the car's, less a
            // 10-unit margin, and 10 more within 100 units of the goal. With the car 200 away and
            // the player 150 away, it is -60.
            float finalDiff = distanceToPlayer - distance - 10;
            if (distance < 100)
            {
                finalDiff -= 10;
            }
            // With lastDiff at 0, that example gives diff 60. The boost shows, and speed and
            // acceleration rise by 120 per second until the clamps.
            float diff = lastDiff - finalDiff;
            
            
            graphics.SetBoost(diff > 0);
            agent.speed += 2.0f * diff * Time.deltaTime;
            agent.acceleration += 2.0f * diff * Time.deltaTime;
            // The adaptive range is speed 50..99 and acceleration 40..99.
            agent.speed = Mathf.Clamp(agent.speed, 50, 99);
            agent.acceleration = Mathf.Clamp(agent.acceleration, 40, 99);
        }
        else
        {
            // With willWin, speed sits at the adaptive minimum and acceleration below it.
            agent.speed = 50;
            agent.acceleration = 35;
        }
    }

    void FixedUpdate()
    {    
        // racing is set only by Go, so before the race the graphics copy stays where Start placed
        // it.
        if (racing && graphicTransCopy != null)
        {
            graphicTransCopy.position = transform.position;
            graphicTransCopy.eulerAngles = transform.eulerAngles;
        }
    }
}








public class ShadyDealerEnd : MonoBehaviour
{
    void Awake()
    {
        transform.Find("Plane").renderer.material.color = Color.blue;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if(GetComponent<BoxCollider>())
        {
            // Using the object's matrix draws the box in local space, so it matches the collider's
            // rotation and scale.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The player is checked first. Any other collider counts only if tagged "AI", as
        // ShadyDealer tags its car.
        if (collider.gameObject == GameManager.SP.GetPlayer())
        {
            ShadyDealerStart.SP.RaceFinished(true);
        }
        else
        {
            if (collider.gameObject.tag == "AI")
            {
                ShadyDealerStart.SP.RaceFinished(false);   
            }
        }

    }
}

public class ShadyDealerStart : MonoBehaviour
{
    public static ShadyDealerStart SP = null;
    /// <summary>
    /// True only while GameUtils.SpawnVehicle runs in SetupShady.
    /// </summary>
    public static bool spawningShadyDealerCar;
    public ShadyDealerEnd[] nextCheckpoint;
    int carID = -1;
    public static bool nowRacing;


    /// <summary>
    /// Stored per loaded level index. The ++ in RaceFinished reads and then writes PlayerPrefs.
    /// </summary>
    public static int lostShadyDealer
    {
        get { return PlayerPrefs.GetInt("LoseShady" + Application.loadedLevel, 0); }
        set { PlayerPrefs.SetInt("LoseShady" + Application.loadedLevel, value); }
    }

    public static bool shouldWinShadyDealer
    {
        get { return PlayerPrefs.GetInt("ShouldWinShady" + Application.loadedLevel, 0) == 1; }
        set { PlayerPrefs.SetInt("ShouldWinShady" + Application.loadedLevel, value == true ? 1 : 0); }
    }

    Transform shadyTransform;

	void Awake ()
    {
        SP = this;
        // Only levels 3 to 6 get a car. Elsewhere carID stays -1.
        if(Application.loadedLevel == 3)
        {
            carID = 25;
        }
        else if (Application.loadedLevel == 4)
        {
            carID = 26;
        }
        else if (Application.loadedLevel == 5)
        {
            carID = 27;
        }
        else if (Application.loadedLevel == 6)
        {
            carID = 28;
        }
	}

    public void ShadyButtonClicked(bool wantIAP)
    {
        Debug.Log("ShadyButtonClicked wantIAP=" + wantIAP);
        if(wantIAP)
        {
            M2HIAP.BuyPack(13);
            StartRace();
            StartCoroutine(ResetTimeScale());
        }
        else
        {
            StartRace();
        }
    }

    IEnumerator ResetTimeScale()
    {
        // Pauses the game for 5 real seconds, timed with realtimeSinceStartup because it keeps
        // running at timeScale 0. StartCountdown's WaitForSeconds uses scaled time, so the
        // countdown holds until this resets timeScale.
        Time.timeScale = 0;
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + 5)
        {
            yield return 0;
        }
        Time.timeScale = 1;
    }

    void CleanupEvent()
    {
        nextCheckpoint[0].gameObject.SetActive(false);
        nowRacing = false;
        transform.Find("Plane").gameObject.SetActive(true);
        EventGUI.SP.SetEventText(string.Empty);
        // Path renderers stay hidden while idle, and StartRace turns them back on.
        foreach (Renderer renderer in transform.parent.Find("path").GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = false;
        }
    }


    void Start()
    {
        CleanupEvent();
        StartCoroutine(SetupShady());
    }

    IEnumerator SetupShady()
    {
        // Polls each frame until player data is loaded, because car ownership is read next.
        while (!PlayerManager.SP.hasLoadedInfo)
        {
            yield return 0;
        }
        // && binds tighter than ||. The event is removed on the web player, once the car can be
        // bought, or on a non-mobile platform other than the OS X player.
        if (Application.isWebPlayer || PlayerManager.SP.cars[carID].canBePurchased || !GameUtils.IsMobile() && Application.platform != RuntimePlatform.OSXPlayer)
        {
            Destroy(transform.parent.gameObject);
            yield break;
        }
        spawningShadyDealerCar = true;
        GameObject go = GameUtils.SpawnVehicle(carID, transform);
        spawningShadyDealerCar = false;
        go.tag = string.Empty;
        Transform tr = shadyTransform = go.transform;
        // Removes player control, sound, network sync, stunt and stat components, so the spawned
        // car is only a body for the agent.
        Destroy(tr.GetComponent<PlayerController>());
        Destroy(tr.GetComponent<VehicleSound>());
        Destroy(tr.GetComponent<NetworkRigidbody>());
        Destroy(tr.GetComponent<VehicleStunting>());
        Destroy(tr.GetComponent<VehicleStatsModifier>());
        tr.GetComponent<VehiclePhysics>().enabled = false;
        // AddComponent runs ShadyDealer.Awake at once, which sets ShadyDealer.SP and decides
        // willWin.
        go.AddComponent<ShadyDealer>();
        tr.parent = transform;
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = 55;
        agent.acceleration = 40;
        agent.radius = 1;
        agent.angularSpeed = 120;
        agent.baseOffset = 0.4f;
        SetInitialPosRot();
    }

    void SetInitialPosRot()
    {
        shadyTransform.localPosition = Vector3.zero;
        Transform nextCheckTrans = nextCheckpoint[0].transform;
        Vector3 posDiff = nextCheckTrans.position - shadyTransform.position;
        // Only the vertical difference is kept and subtracted, so the look target sits at the
        // car's height. LookAt then only yaws this start object, turning its child car toward the
        // checkpoint.
        posDiff.x = posDiff.z = 0;
        transform.LookAt(nextCheckTrans.position - posDiff);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if (GetComponent<BoxCollider>())
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // The popup is offered only while no race is running.
        if(!nowRacing)
        {
            if (collider.gameObject == GameManager.SP.GetPlayer())
            {
                GameGUI.SP.SetShadyDealerPopup(true);
            }
        }
    }

    public void StartRace()
    {
        EventManager.SP.ForceEventStop();
        nowRacing = true;
        SetInitialPosRot();
        nextCheckpoint[0].gameObject.SetActive(true);
        transform.Find("Plane").gameObject.SetActive(false);
        foreach (Renderer renderer in transform.parent.Find("path").GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = true;
        }

        // The race runs offline, and RaceFinished reconnects through GameUtils.PUNConnect.
        PhotonNetwork.Disconnect();
        EventGUI.SP.SetEventAnnouncement(string.Empty);
        EventGUI.SP.SetEventText(Language.Get("SHADY_EVENT_TEXT", "Game"));
        // The player is placed just beside the car's start, facing the same way as the car.
        EventManager.SP.RespawnVehicleRace(transform.TransformPoint(new Vector3(-0.4f, 0, 0)), ShadyDealer.SP.transform.rotation);
        StartCoroutine(StartCountdown());
    }

    IEnumerator StartCountdown()
    {
        int countdown = 3;
        while (countdown > 0)
        {
            EventGUI.SP.SetEventAnnouncement(countdown + string.Empty);
            yield return new WaitForSeconds(1);
            countdown--;
        }
        EventGUI.SP.SetEventAnnouncement(string.Empty);
        GameManager.SP.GetPlayer().GetComponent<PlayerController>().AllowControl();
        // Any checkpoint in the array can become the destination.
        Vector3 nextTarget = nextCheckpoint[Random.Range(0, nextCheckpoint.Length)].transform.position;
        ShadyDealer.SP.Go(nextTarget);
    }

    public void RaceFinished(bool playerWon)
    {
        CleanupEvent();
        GameUtils.PUNConnect();
        if (playerWon)
        {
            GUIUtils.SP.ShowPopup(Language.Get("SHADY_WON_TITLE", "Game"), Language.Get("SHADY_WON_TEXT", "Game"),
                                  Language.Get("CONTINUE", "Game"));
            UnlockSpecialCar();
            Destroy(transform.parent.gameObject);
        }
        else
        {
            // The loss count feeds the chance in ShadyDealer.Awake. Cash is taken only when the
            // player has at least 1000.
            lostShadyDealer++;
            if (PlayerManager.SP.cash >= 1000)
                PlayerManager.SP.GiveCash(-1000);
            GUIUtils.SP.ShowPopup(Language.Get("SHADY_LOST_TITLE", "Game"), Language.Get("SHADY_LOST_TEXT", "Game"),
                                  Language.Get("CONTINUE", "Game"));
            // The old car is destroyed, and its OnDestroy removes the graphics copy. SetupShady
            // then spawns a fresh one.
            Destroy(shadyTransform.gameObject);
            StartCoroutine(SetupShady());
        }
    }

    void UnlockSpecialCar()
    {
        CarInfo carInfo = PlayerManager.SP.cars[carID];
        carInfo.canBePurchased = true;
        carInfo.wasJustUnlocked = true;
        PlayerManager.SP.SaveInfo();

        if (carInfo.specialUnlockType != CarSpecialUnlockType.shadydealer)
        {
            Debug.LogError("ERROR NOT UNLOCKING SHADYDEALERCAR");
        }

        string popupText = Language.Get("CAR_UNLOCKED", "Game") + " ";
        popupText += "[39ea21]" + GameUtils.GetVehicleName(carID) + ", ";
        // Drops the ", " just appended after the name.
        popupText = popupText.Remove(popupText.Length - 2);
        EventGUI.SP.ShowFeedback(popupText, Color.white, 5);
        GameGUI.SP.ShowGarageButton(1);
    }

}

public class SimpleGapTrigger : MonoBehaviour
{
    public int gapPoints;
    public string gapName = string.Empty;
    float lastHitTime = -1;
    int timeBetween = 15;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject == GameManager.SP.GetPlayer())
        {
            // A hit within 15 seconds of the last recorded one is ignored. Time is only recorded
            // when a gap is actually triggered.
            if (lastHitTime > Time.time - timeBetween)
                return;
            if (gapName != string.Empty && gapPoints != 0)
            {
                lastHitTime = Time.time;
                collider.GetComponent<VehicleStunting>().TriggerGap(gapName, gapPoints);
            }
        }
    }
}

public class SpawnPoint : MonoBehaviour
{
    /// <summary>
    /// Not serialized, so the flag is neither saved nor shown in the inspector.
    /// </summary>
    [System.NonSerialized] 
    public bool isOccupied;

    void Start()
    {
        BoxCollider collider = gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(5,5,7);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        if (isOccupied)
            Gizmos.color = Color.red;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(5, 5, 7));
        Gizmos.DrawLine(Vector3.zero, Vector3.forward * 7);
        Gizmos.DrawLine(Vector3.forward * 7, Vector3.forward * 6 + Vector3.right * 1);
        Gizmos.DrawLine(Vector3.forward * 7, Vector3.forward * 6 + Vector3.left * 1);
    }

    void FixedUpdate()
    {
        // FixedUpdate runs before the physics step's trigger callbacks. The flag is cleared here
        // and set again by OnTriggerStay only while something still overlaps.
        isOccupied = false;
    }

    void OnTriggerStay( Collider collider )
    {
        isOccupied = true;
    }

}
