/*
 * Keeps one persistent master object alive across scenes, runs its child components'
 * initialization one after another, and stores player progress in PlayerPrefs. Awake destroys a
 * duplicate if a master already exists. Start queues each MasterChildBase child, starts the chain
 * and seeds first-run values. Children advance the chain by calling back into DoNextInitialize.
 * Every frame, Update refills an empty "Heart" count after six hours, measured from the timestamp
 * that UseHeart writes when the last heart is spent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterManager : Immortal<MasterManager> {
    #region 回復用のタイマーのあれとかここ
    const int heartHealTime = 2 * 60 * 60 / 20;
    #endregion
    // オブジェクトイニシャライズ用のキュー
    protected Queue<System.Action> initializeQueue;
    protected bool isInitialized = false;
    /// <summary>
    /// Seconds until the next refill while "Heart" is empty, else 0; CheckTicketUpdate recomputes
    /// it every frame.
    /// </summary>
    public int timeLeft = 0;
    
    public GameObject Yellow;
    public GameObject Red;

    #region カスタム関数
    void Awake() {
        Application.targetFrameRate = 30;
        PreInit();
    }

    public void OnApplicationPause(bool pause) {
        if (pause) {
            return;
        }
    }
    #endregion

    /// <summary>
    /// The queue is created before the duplicate check. The rename comes after the Find, so the
    /// Find only sees an earlier master, and this copy is then destroyed.
    /// </summary>
    protected void PreInit() {
        initializeQueue = new Queue<System.Action>();
        GameObject found = GameObject.Find(TallenorLibCore.MasterObjectName);
        if(found) {
           Destroy(this.gameObject);
            Debug.Log("Find MasterObject!");
           return; 
        }

        // Only a surviving master calls Auth, takes the master name and persists across scene
        // loads.
        gameObject.GetComponent<RankingControll>().Auth();
        gameObject.name = TallenorLibCore.MasterObjectName;
        DontDestroyOnLoad(this.gameObject);
    }

	void Start () {
        SetupInitializeQueue();
        Initialize();
        // GetInt returns 0 for a missing key, so the first run seeds one character, one heart and
        // the timestamp that CheckTicketUpdate parses; Start runs before the first Update.
        if(0 >= PlayerPrefs.GetInt("FirstTime")) {
            PlayerPrefs.SetInt("FirstTime", 1);
            PlayerPrefs.SetInt("Chr0", 1);
            PlayerPrefs.SetInt("Heart", 1);
            SetTicketUpdateTime();
        }
    }

    protected virtual void SetupInitializeQueue() {
        // GetComponentsInChildren includes this object itself, so a MasterChildBase on the master
        // object is queued too.
        MasterChildBase[] mcs = gameObject.GetComponentsInChildren<MasterChildBase>();
        foreach(MasterChildBase mc in mcs) {
            initializeQueue.Enqueue(mc.InitializeMasterChild);
        }
    }

    protected void Initialize() {
        StartInitialize();
    }

    public void StartInitialize() {
        DoNextInitialize();
    }

    /// <summary>
    /// Runs one queued step per call; each child's OnEndOfInitializeMasterChild calls back here. A
    /// child that never calls it stalls the chain, and isInitialized stays false. An empty queue
    /// reports success at once.
    /// </summary>
    public void DoNextInitialize() {
        if(initializeQueue.Count > 0) {
            initializeQueue.Dequeue()();
        }else {
            OnInitializeSuccess();
        }
    }

    public bool IsInitialized() {
        return isInitialized;
    }
    
    public virtual void OnInitializeSuccess() {
        isInitialized = true;
        Debug.Log("MasterObject Initialize Complete");
    }

    public virtual void OnInitializeFailed() {
        Debug.Log("InitializeFailed");
    }
    
    public void ChangeScene(string name) {
        GameObject.Find("AdstirInterstitialPlugin").SendMessage("AutoLoadAd");
        StartCoroutine(ChangeSceneCoroutine(name));
    }

    /// <summary>
    /// Broadcasts ForceOut to BackPanel's children, gives them 0.3 seconds, then starts the
    /// asynchronous level load.
    /// </summary>
    IEnumerator ChangeSceneCoroutine(string name) {
        GameObject.Find("BackPanel").BroadcastMessage("ForceOut");
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevelAsync(name);
    }

    /// <summary>
    /// Caps "Heart" at 5: at 5 the call changes nothing.
    /// </summary>
    public void AddHeart() {
        int nowHeart = PlayerPrefs.GetInt("Heart");
        if(nowHeart < 5) {
            nowHeart++;
            PlayerPrefs.SetInt("Heart", nowHeart);
        }
    }

    /// <summary>
    /// Spending the last heart (1 → 0) writes the timestamp that starts the six-hour countdown.
    /// With 0 hearts it returns false and writes nothing.
    /// </summary>
    public bool UseHeart() {
        int heart = PlayerPrefs.GetInt("Heart");
        if(0 < heart) {
            if(heart == 1) {
                SetTicketUpdateTime();
            }
            heart--;
            PlayerPrefs.SetInt("Heart", heart);
            return true;
        }else {
            return false;
        }
    }

    public void SetTicketUpdateTime() {
        System.DateTime nowTime = System.DateTime.Now;
        string lastTime = nowTime.ToString("yyyy/MM/dd HH:mm:ss");
        PlayerPrefs.SetString("LastTicketUpdateTime", lastTime);
    }

    public void CheckTicketUpdate() {
        System.DateTime nowTime = System.DateTime.Now;
        string ltime = PlayerPrefs.GetString("LastTicketUpdateTime");
        System.DateTime lastTime = System.DateTime.Parse(ltime);
        System.TimeSpan ago = nowTime - lastTime;
        // About 115 days; an elapsed time past this gives an empty count one ticket and starts a
        // fresh countdown.
        if(9999999 < ago.TotalSeconds) {
            PlayerPrefs.SetInt("Heart", System.Math.Max(1, PlayerPrefs.GetInt("Heart")));
            SetTicketUpdateTime();
            return;
        }
        // 6 * 60 * 60 = 21600 seconds; after that an empty count is set to 1, and a larger one stays.
        if(6 * 60 * 60 <= ago.TotalSeconds ) {
            Debug.Log("Get Ticket");
            int h = System.Math.Max(1, PlayerPrefs.GetInt("Heart"));
            PlayerPrefs.SetInt("Heart", h);
            SetTicketUpdateTime();
        }
        if(1 > PlayerPrefs.GetInt("Heart")) {
            // Example: 3600 seconds after the timestamp with no hearts, timeLeft is 21600 - 3600 =
            // 18000.
            timeLeft = 6*60*60 - (int)ago.TotalSeconds;
        }else {
            timeLeft = 0;
        }

    }

    /// <summary>
    /// Splits timeLeft into unpadded fields: 18000 gives "5:0:0" and 3725 gives "1:2:5".
    /// </summary>
    public string GetTimeLeft() {
        int hour = timeLeft / (3600);
        int min = (timeLeft - hour * 3600) / 60;
        int sec = timeLeft - min * 60 - hour * 3600;
        return hour + ":" + min + ":" + sec;
    }

    /// <summary>
    /// Polling every frame keeps the refill and timeLeft in step with the clock without a separate
    /// timer.
    /// </summary>
    public void Update() {
        CheckTicketUpdate();
    }

    /// <summary>
    /// Instantiates the Red or Yellow prefab under FrontPanel. SetParent keeps world transforms, so
    /// scale and position are reset in local space, placing the message 1000 units above the
    /// panel's origin before SetText and ForceIn are sent.
    /// </summary>
    public void CallTopMessage(bool isRed, string text) {
        Transform fp = GameObject.Find("FrontPanel").transform;
        GameObject tMes = Yellow;
        if(isRed) {
            tMes = Red;
        }
        GameObject newMes = Instantiate(tMes);
        newMes.transform.SetParent(fp);
        newMes.transform.localScale = new Vector3(1f,1f,1f);
        newMes.transform.localPosition = new Vector3(0, 1000, 0);
        newMes.SendMessage("SetText", text);
        newMes.SendMessage("ForceIn");
    }

    /// <summary>
    /// Clamps the total to 0..99999 (99990 + 20 gives 99999). It then passes StorageColor.AddCoin
    /// the gap between that total and its coin field, not the raw amount.
    /// </summary>
    public void AddCoin(int coin) {
        int tCoin = PlayerPrefs.GetInt("Coin");
        tCoin +=  coin;
        if(99999 < tCoin) {
            tCoin = 99999;
        }
        if(0 > tCoin) {
            tCoin = 0;
        }
        StorageColor sc = (StorageColor)Immortal<MasterChildBase>.GetInstance();
        sc.AddCoin(tCoin - sc.coin);
    }
    
}
