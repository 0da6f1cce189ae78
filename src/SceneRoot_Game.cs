/*
 * Runs the play scene of a four-direction tapping game. A friend character stands at CENTER,
 * enemies spawn on a timer at the four corners, and a press in one direction attacks the nearest
 * live enemy on that side. Awake reads the coin mode from storage and hooks DelayInit to the scene
 * start. _DelayInit picks the background and enemy type, spawns the friend and sets isInGame,
 * which gates Update, input and GameOver. Hits raise the score, coins, stored best and the muso
 * gauge. At game over the player may continue once, paying coins or watching a video; otherwise
 * the result is stored and the home scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SceneRoot_Game : SceneRootBase
{

    public enum AnswerDirection
    {
        UP_RIGHT,
        UP_LEFT,
        DOWN_RIGHT,
        DOWN_LEFT
    }

    public float timer;
    public int currentScore;

    public Text bestText;

    StorageColor storage;
    /// <summary>
    /// Becomes true only after _DelayInit has created the friend, because Update and Attack
    /// dereference friendCharacter. It turns false at GameOver and true again when a continue
    /// succeeds.
    /// </summary>
    bool isInGame = false;

    /// <summary>
    /// Copied from storage in Awake. When true, AddScore credits three coins per point and spawns
    /// CoinEffect3 instead of CoinEffect1.
    /// </summary>
    bool is3Times = false;

    public Image defaultYouhave;
    public Sprite youhave3Times;
    public Sprite youhave1Times;

    /// <summary>
    /// Counts points scored outside muso mode. Reaching MusoCountMax (50) starts five seconds of
    /// muso and resets this count to 0.
    /// </summary>
    int MusoCount;
    private int MusoCountMax = 50;
    public Image MusoGauge;

    public Text scoreText;

    //ブローコライダー
    public RectTransform TOP_RIGHT_BLOW;
    public RectTransform TOP_LEFT_BLOW;
    public RectTransform BOTTOM_RIGHT_BLOW;
    public RectTransform BOTTOM_LEFT_BLOW;

    //直近のキャラのためのブローコライダー
    public AnswerDirection attackDirection;
    public RectTransform TOP_RIGHT_ATK;
    public RectTransform TOP_LEFT_ATK;
    public RectTransform BOTTOM_RIGHT_ATK;
    public RectTransform BOTTOM_LEFT_ATK;

    public GameObject CoinEffect1;
    public GameObject CoinEffect3;

    /// <summary>
    /// Attack sets this to 0.2. Once it drops below zero, Update puts the friend back at CENTER.
    /// </summary>
    float returnTimer = 0;

    public Image fukidashiImage;
    public Sprite[] fukiashis;
    /// <summary>
    /// Fukidashi cycles these two countdowns: wait 5 s, show a random bubble, keep it 2 s, hide it,
    /// then wait 5 s again.
    /// </summary>
    float fukidashiTimer = 5;
    float fukidashiEraseTimer = 5;


    public GameObject MusoEffect1;
    public GameObject MusoEffect2;

    /// <summary>
    /// Seconds of muso left. While it is positive, Update runs MusoAttack and skips Attack, and
    /// AddScore leaves MusoCount alone.
    /// </summary>
    public float musoTimer;
    /// <summary>
    /// While it is positive and muso is off, Update calls Attack every frame. A press therefore
    /// keeps trying to hit for up to 0.3 s, and any kill sets it to 0.
    /// </summary>
    public float attackTimer;
    /// <summary>
    /// Counts down to the next enemy spawn and is reloaded from createTime each time it passes
    /// below zero.
    /// </summary>
    public float enemyTimer;

    /// <summary>
    /// CreateCharacter recomputes both values from the spawn count on every call, so the values set
    /// here are replaced at the first spawn.
    /// </summary>
    public float moveSpeed = 200;
    public float waitTime = 0.5f;
    /// <summary>
    /// Spawn interval in seconds, shortened by Update as the level rises.
    /// </summary>
    public float createTime = 1.0f;

    public Transform BackPanel;
    public Transform FrontEnemyPanel;

    public Transform FriendPanel;
    public Transform BackEnemyPanel;

    public GameObject FriendPrefab;
    public GameObject EnemyPrefab;

    //プレイヤー位置
    public RectTransform CENTER;
    //キャラ初期位置
    public RectTransform TOP_RIGHT;
    public RectTransform TOP_LEFT;
    public RectTransform BOTTOM_RIGHT;
    public RectTransform BOTTOM_LEFT;

    //キャラ移動位置
    public RectTransform[] TOP_RIGHT_MOVE;
    public RectTransform[] TOP_LEFT_MOVE;
    public RectTransform[] BOTTOM_RIGHT_MOVE;
    public RectTransform[] BOTTOM_LEFT_MOVE;

    //キャラ終了位置
    public RectTransform TOP_RIGHT_END;
    public RectTransform TOP_LEFT_END;
    public RectTransform BOTTOM_RIGHT_END;
    public RectTransform BOTTOM_LEFT_END;

    Character friendCharacter;
    /// <summary>
    /// Incremented by every CreateCharacter call, the friend included. Dividing it by 10 gives the
    /// difficulty level used in Update and CreateCharacter.
    /// </summary>
    int currentCreatedCharacterNum;
    public GameObject[] EnemyPrefabs;

    /// <summary>
    /// Chosen once in _DelayInit. It indexes EnemyPrefabs and bikkuriSprite, and DoNotContinue
    /// saves it to storage.
    /// </summary>
    public int randomEnemyID;

    public FloatUIObject Bikkuri;

    public Image BikkuriImage;
    public Sprite[] bikkuriSprite;

    /// <summary>
    /// Ensures the continue offer appears at most once per scene load.
    /// </summary>
    bool isContinueDone = false;

    //BackGround
    public Image BGImage;
    public Sprite[] BGImages;

    public FloatUIObject ContinuePanel;
    public FloatUIObject ContinueOKPanel;

    public GameObject VideoButton;

    protected override void SetupOnEvents()
    {
        onBeginOfScene +=() =>
        {
            Debug.Log("OnScenebegin");
        };

    }

    void Awake()
    {

        // DelayInit runs only when the scene-begin event fires, not directly from Awake.
        onBeginOfScene += () =>
        {


            Debug.Log("main scene begin");
            DelayInit();
        };


        //とりあえずBGを強制的に表示
        GameObject.Find("BackPanel").BroadcastMessage("ForceOutImmediate");


        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;
        // The storage singleton is cast to StorageColor, so the code depends on the singleton
        // having that type.
        tmpStorage.SetCoin ();

        is3Times = tmpStorage.is3TimesMode;
        // The triple-coin flag is cleared in storage as it is read, so it affects only this one
        // play.
        if (is3Times)
        {
            tmpStorage.is3TimesMode = false;
            defaultYouhave.sprite = youhave3Times;
        }
        else
        {
            defaultYouhave.sprite = youhave1Times;
        }

        // PlayerPrefs.GetInt returns 0 when "best" is not stored yet, so a first run shows 0.
        bestText.text = "" + PlayerPrefs.GetInt ("best");
        SoundManager.GetInstance ().StartBGM (1);

        StartCoroutine (Voice ());
    }


    /// <summary>
    /// Each loop pass only waits 5 s and does nothing more. The coroutine lasts as long as this
    /// behaviour keeps running.
    /// </summary>
    public IEnumerator Voice()
    {

        while (true)
        {

        yield return new WaitForSeconds (5f);

        }
    }

    /// <summary>
    /// Example: with MusoCount at 49 and muso off, one point makes the count 50. The ratio is then
    /// 1.0, so the gauge fills, musoTimer becomes 5, the count resets to 0 and both effects turn
    /// on. The coins, the score text and a new best are then written right away.
    /// </summary>
    public void AddScore(int i)
    {

        if (musoTimer <= 0)
        {
            MusoCount ++;

            float v = (float)MusoCount / (float)MusoCountMax;
            if (v > 1)
            {
                v = 1;
            }

            MusoGauge.fillAmount = v;
            if ((float)MusoCount / (float)MusoCountMax >= 1.0f)
            {
                //無双！
                musoTimer = 5;
                MusoCount = 0;
                MusoEffect1.SetActive (true);
                MusoEffect2.SetActive (true);
            }
        }

        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;

        // The coin effect is a copy of the template object at the template's position, destroyed
        // after 3 s.
        if (is3Times)
        {
            tmpStorage.AddCoin (i * 3);
            GameObject go = Object.Instantiate (CoinEffect3, CoinEffect3.transform.position, CoinEffect3.transform.rotation);
            Destroy (go, 3.0f);
        }
        else
        {
            tmpStorage.AddCoin (i);
            GameObject go = Object.Instantiate (CoinEffect1, CoinEffect1.transform.position, CoinEffect1.transform.rotation);
            Destroy (go, 3.0f);
        }

        currentScore = currentScore + i;

        scoreText.text = "" + currentScore;

        // The best score is stored the moment it is beaten, not only at game over.
        if (currentScore > PlayerPrefs.GetInt ("best"))
        {
            PlayerPrefs.SetInt ("best", currentScore);
            bestText.text = "" + currentScore;
        }
    }


    public void DelayInit()
    {

        StartCoroutine (_DelayInit ());
    }


    /// <summary>
    /// The background and enemy type are chosen first, then after 0.1 s the background panel is
    /// shown and the friend is spawned.
    /// </summary>
    public IEnumerator _DelayInit()
    {

        RandomBG ();
        randomEnemyID = Random.Range (0, EnemyPrefabs.Length);
        yield return new WaitForSeconds (0.1f);

        //BGを表示
        GameObject.Find("BackPanel").BroadcastMessage("ForceIn");


        // The saved "Character" index plus one gives the friend id. A stored 0, or no stored
        // value, loads Friend_001.
        CreateCharacter (true, PlayerPrefs.GetInt ("Character")+1);


        isInGame = true;
    }

    /// <summary>
    /// Presses are ignored until _DelayInit finishes and after game over. The sound index comes
    /// from Random.Range with an exclusive upper bound, so it is 1, 2 or 3.
    /// </summary>
    public void OnButtonPress(AnswerDirection dir)
    {

        if  (isInGame == false)
        {
            return;
        }

        int rand = Random.Range (1, 4);
        SoundManager.GetInstance().StartSE(rand);

        friendCharacter.SetDirection (dir, true);

        attackDirection = dir;
        attackTimer = 0.3f;
    }


    /// <summary>
    /// Moves the friend to the attack point for attackDirection; returnTimer brings it back to
    /// CENTER. A hit shakes the background, scores 1, kills the enemy and stops further retries. A
    /// miss turns on that side's BLOW object and calls SetDisable on its AutoDisable. This can
    /// happen every frame while attackTimer runs.
    /// </summary>
    public void Attack()
    {


        switch (attackDirection)
        {

        case AnswerDirection.UP_RIGHT:

            friendCharacter.gameObject.transform.position = TOP_RIGHT_ATK.position;

            break;

        case AnswerDirection.UP_LEFT:

            friendCharacter.gameObject.transform.position = TOP_LEFT_ATK.position;

            break;

        case AnswerDirection.DOWN_RIGHT:

            friendCharacter.gameObject.transform.position = BOTTOM_RIGHT_ATK.position;

            break;

        case AnswerDirection.DOWN_LEFT:

            friendCharacter.gameObject.transform.position = BOTTOM_LEFT_ATK.position;

            break;
        }

        returnTimer = 0.2f;

        Character nearestCharacter = GetNearestCharacterByDirection(attackDirection);

        if (null != nearestCharacter)
        {
            GameObject.Find("BackPanel").GetComponent<Shaker>().StartShake(0.5f, 1.0f, 0.02f);

            AddScore (1);

            nearestCharacter.KillCharacter ();

            attackTimer = 0;
        }
        else
        {

            switch (attackDirection)
            {

            case AnswerDirection.UP_RIGHT:
                TOP_RIGHT_BLOW.gameObject.SetActive (true);
                TOP_RIGHT_BLOW.gameObject.GetComponent<AutoDisable> ().SetDisable ();
                break;

            case AnswerDirection.UP_LEFT:
                TOP_LEFT_BLOW.gameObject.SetActive (true);
                TOP_LEFT_BLOW.gameObject.GetComponent<AutoDisable> ().SetDisable ();
                break;

            case AnswerDirection.DOWN_RIGHT:
                BOTTOM_RIGHT_BLOW.gameObject.SetActive (true);
                BOTTOM_RIGHT_BLOW.gameObject.GetComponent<AutoDisable> ().SetDisable ();
                break;

            case AnswerDirection.DOWN_LEFT:
                BOTTOM_LEFT_BLOW.gameObject.SetActive (true);
                BOTTOM_LEFT_BLOW.gameObject.GetComponent<AutoDisable> ().SetDisable ();
                break;
            }
        }


    }
    

    /// <summary>
    /// Called every frame while muso lasts. In each frame it can kill up to four enemies, the
    /// nearest one in range on each side, and each kill scores 1. Casting i to AnswerDirection
    /// relies on the enum's declared order, 0 to 3.
    /// </summary>
    public void MusoAttack()
    {

        for (int i = 0; i < 4; i ++)
        {

            AnswerDirection dir = (AnswerDirection)i;

            Character nearestCharacter = GetNearestCharacterByDirection (dir);

            if (null != nearestCharacter)
            {
                GameObject.Find ("BackPanel").GetComponent<Shaker> ().StartShake (0.5f, 1.0f, 0.02f);

                AddScore (1);

                nearestCharacter.KillCharacter ();

                attackTimer = 0;

                int rand = Random.Range (1, 4);
                SoundManager.GetInstance ().StartSE (rand);
            }
        }


    }

    /// <summary>
    /// Both countdowns start at 5 and reach zero in the same frame. The first block then shows the
    /// bubble and resets the erase countdown to 2 before the second block reads it, so the bubble
    /// stays up for 2 s.
    /// </summary>
    void Fukidashi()
    {

        if (fukidashiTimer > 0)
        {
            fukidashiTimer -= Time.deltaTime;
            if (fukidashiTimer <= 0)
            {
                fukidashiImage.gameObject.SetActive (true);
                fukidashiImage.sprite = fukiashis [Random.Range (0, fukiashis.Length)];

                fukidashiEraseTimer = 2.0f;
            }
        }

        if (fukidashiEraseTimer > 0)
        {
            fukidashiEraseTimer -= Time.deltaTime;
            if (fukidashiEraseTimer <= 0)
            {
                fukidashiImage.gameObject.SetActive (false);
                fukidashiTimer = 5;
            }
        }

    }

    public void Update()
    {
        if (isInGame == false)
        {

            return;
        }


        // The timer keeps falling after it passes zero, so the friend is put back at CENTER every
        // frame until the next Attack resets it.
        returnTimer -= Time.deltaTime;
        if (returnTimer < 0)
        {
            friendCharacter.gameObject.transform.position = CENTER.position;
        }


        Fukidashi ();

        if (musoTimer > 0)
        {
            musoTimer -= Time.deltaTime;

            // The gauge drains from full at 5 s to empty as muso ends.
            float v = musoTimer / 5.0f;
            MusoGauge.fillAmount = v;

            MusoAttack ();

            if (musoTimer <= 0)
            {
                MusoGauge.fillAmount = 0;
                MusoEffect1.SetActive(false);
                MusoEffect2.SetActive(false);
            }
        }


        // During muso attackTimer is not decremented. A pending press is either cleared by a
        // MusoAttack kill or resumes when muso ends.
        if (attackTimer > 0 && musoTimer <= 0)
        {
            attackTimer -= Time.deltaTime;

            Attack ();
        }

        enemyTimer -= Time.deltaTime;
        if (enemyTimer < 0)
        {
            enemyTimer = createTime;
            CreateCharacter (false, 1);

            // Only levels up to 13 (fewer than 140 spawns) shrink the interval here, by 0.005 per
            // spawn and never below 0.2. Example: from 1.0, 100 spawns bring it to 0.5.
            int level = currentCreatedCharacterNum / 10;
            if (level >= 20)
            {

                if (level / 5 == 0)
                {
                    createTime -= 0.005f;
                    if (createTime < 0.2f)
                    {
                        createTime = 0.1f;
                    }
                }

            }
            else if (level <= 13)
            {

                createTime -= 0.005f;
                if (createTime < 0.2f)
                {
                    createTime = 0.2f;
                }

            }


        }


        VideoCheck ();

    }

    /// <summary>
    /// Looks at every object tagged "Enemy" and keeps the nearest one that faces dir, is not killed
    /// and lies within 150 units of CENTER. Distance uses anchoredPosition3D. The start value 999
    /// is above the 150 limit, so the first enemy in range is always taken, and a tie keeps the
    /// earlier one. Returns null when none qualifies.
    /// </summary>
    public Character GetNearestCharacterByDirection(AnswerDirection dir)
    {

        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        int targetNum = -1;
        float distance = 999;

        float GOODDistance = 150;

        for (int i = 0; i < enemys.Length; i ++)
        {

            GameObject go = enemys [i];

            Vector3 goPos = go.GetComponent<RectTransform> ().anchoredPosition3D;
            Vector3 centerPos = CENTER.anchoredPosition3D;

            float newDist =Vector3.Distance (goPos, centerPos);


            if (go.GetComponent<Character> ().direction == dir && go.GetComponent<Character> ().isKilled == false)
            {

                if (GOODDistance > newDist)
                {

                    if (distance > newDist)
                    {
                        distance = newDist;
                        targetNum = i;
                    }
                }
            }

        }

        if (targetNum != -1)
        {

            return enemys[targetNum].GetComponent<Character>();
        }
        return null;

    }

    public void CreateCharacter(bool isFriend, int id)
    {

        // Every call counts toward the difficulty level, the friend spawn included. Speed and wait
        // are reset first and then rebuilt from the count, so they never build up across calls.
        currentCreatedCharacterNum++;

        moveSpeed = 300;
        waitTime = 0.35f;

        // Examples: count 30 gives level 3, so speed is 360 and wait is 0.23. Count 75 gives level
        // 7, which falls in the middle branch: speed is 300+100+20=420, capped to 400, and wait is
        // 0.35-0.2-0.04=0.11. Levels 14 to 19 fall through to the last branch.
        int level = currentCreatedCharacterNum / 10;
        if (level >= 20)
        {
            moveSpeed += 200;
            waitTime -= 0.4f;

            level -= 10;
            level /= 5;

            moveSpeed += level * 1;
            waitTime -= level * 0.01f;

        }
        else if (level >= 5 && level <= 13)
        {

            moveSpeed += 100;
            waitTime -= 0.2f;

            level -= 5;
            moveSpeed += level * 10;
            waitTime -= level * 0.02f;

        }
        else
        {
            moveSpeed += level * 20;
            waitTime -= level * 0.04f;


        }




        // Caps that apply to every branch: movement is at most 400 and the pause is never shorter
        // than 0.05 s.
        if (moveSpeed > 400)
        {
            moveSpeed = 400;
        }
        if (waitTime < 0.05f)
        {
            waitTime = 0.05f;
        }




        string prefab = string.Empty;
        if (isFriend)
        {

            // D3 pads the id to three digits, so id 12 loads Friend_012.
            prefab = "Friend_" + string.Format("{0:D3}", id);
            GameObject go = (GameObject)Object.Instantiate (Resources.Load(prefab));
            go.transform.SetParent (FriendPanel);
            go.GetComponent<RectTransform> ().anchoredPosition = CENTER.anchoredPosition;
            go.GetComponent<Character> ().SetDirection (AnswerDirection.DOWN_LEFT, true);

            friendCharacter = go.GetComponent<Character> ();

        }
        else
        {

            // Upper-side enemies are placed under BackEnemyPanel and lower-side ones under
            // FrontEnemyPanel. Each enemy starts at its corner's anchored position and faces that
            // corner's direction.
            int randomDirection = Random.Range (0, 4);
            //敵キャラ
            //種類はランダム
            // Every enemy in a play uses the single type chosen in _DelayInit.
            GameObject go = Object.Instantiate (EnemyPrefabs[randomEnemyID]);
            switch ((AnswerDirection)randomDirection)
            {


            case AnswerDirection.UP_RIGHT:
                go.transform.SetParent (BackEnemyPanel);
                go.GetComponent<RectTransform> ().anchoredPosition = TOP_RIGHT.anchoredPosition;
                go.GetComponent<Character> ().SetDirection (AnswerDirection.UP_RIGHT, false);
                break;
            case AnswerDirection.UP_LEFT:
                go.transform.SetParent (BackEnemyPanel);
                go.GetComponent<RectTransform> ().anchoredPosition = TOP_LEFT.anchoredPosition;
                go.GetComponent<Character> ().SetDirection (AnswerDirection.UP_LEFT, false);
                break;
            case AnswerDirection.DOWN_RIGHT:
                go.transform.SetParent (FrontEnemyPanel);
                go.GetComponent<RectTransform> ().anchoredPosition = BOTTOM_RIGHT.anchoredPosition;
                go.GetComponent<Character> ().SetDirection (AnswerDirection.DOWN_RIGHT, false);
                break;
            case AnswerDirection.DOWN_LEFT:
                go.transform.SetParent (FrontEnemyPanel);
                go.GetComponent<RectTransform> ().anchoredPosition = BOTTOM_LEFT.anchoredPosition;
                go.GetComponent<Character> ().SetDirection (AnswerDirection.DOWN_LEFT, false);
                break;



            }
        }

    }


    /// <summary>
    /// The isInGame check makes repeat calls do nothing. Every enemy is erased, and play stops
    /// before the shake, vibration, sound and surprise panel. The panel's sprite matches this
    /// play's enemy type.
    /// </summary>
    public void GameOver()
    {

        if (isInGame == false)
        {

            return;
        }

        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemys)
        {

            enemy.GetComponent<Character> ().EraseCharacter ();
        }

        isInGame = false;

        GameObject.Find("BackPanel").GetComponent<Shaker>().StartShake(1.0f,2.0f, 0.02f);

        SoundManager.GetInstance().StartVibration();

        SoundManager.GetInstance().StartSE(13);

        Bikkuri.ForceIn ();

        BikkuriImage.sprite = bikkuriSprite [randomEnemyID];
        StartCoroutine (GameOverCoroutine ());

    }

    /// <summary>
    /// After 1 s the continue panel is offered, but only when the score is at least 50 and no
    /// continue has been offered before; otherwise the run ends at once.
    /// </summary>
    IEnumerator GameOverCoroutine()
    {

        yield return new WaitForSeconds (1.0f);

        Bikkuri.ForceOut ();

        if (currentScore >= 50 && isContinueDone == false)
        {
            isContinueDone = true;
            ContinuePanel.ForceIn ();
        }
        else
        {

            DoNotContinue ();
        }

    }

    /// <summary>
    /// Sets the stored character to 1, or to 2 in DebugReset2, and reloads the "main" scene.
    /// </summary>
    public void DebugReset()
    {
        
        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;
        tmpStorage.currentCharacter = 1;
        Application.LoadLevel("main");

    }
    public void DebugReset2()
    {

        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;
        tmpStorage.currentCharacter = 2;
        Application.LoadLevel("main");

    }


    /// <summary>
    /// The dice roll is 0 to 99. The first play always uses BGImages[1] and marks the first play
    /// done. After that BGImages[1] has a 40% chance, BGImages[0] 20% and BGImages[2] 40%.
    /// </summary>
    public void RandomBG()
    {

        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;

        int dice = Random.Range (0, 100);
        if (dice < 40 || tmpStorage.isFirstPlayDone == false)
        {

            tmpStorage.isFirstPlayDone = true;
            BGImage.sprite = BGImages [1];
        }
        else if (dice < 60)
        {

            BGImage.sprite = BGImages [0];
        }
        else
        {
            BGImage.sprite = BGImages [2];
        }

    }


    /// <summary>
    /// Hides the friend and reports the score. The enemy type, the result flag and the score go
    /// into storage for the home scene, then the scene changes.
    /// </summary>
    public void DoNotContinue()
    {

        friendCharacter.gameObject.SetActive (false);

        RankingControll RC = Immortal<MasterManager>.GetInstance ().gameObject.GetComponent<RankingControll> ();
        RC.ReportScore (true, currentScore);

        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;

        tmpStorage.enemyID = randomEnemyID;
        tmpStorage.isResultMode = true;
        tmpStorage.currentScore = currentScore;


        ContinuePanel.ForceOut ();
        Immortal<MasterManager>.GetInstance ().ChangeScene ("home");

    }

    /// <summary>
    /// Reached from the OK panel that VideoShowDone opens. Play resumes with the score, spawn count
    /// and spawn interval kept.
    /// </summary>
    public void ContinueByMovie()
    {

        ContinuePanel.ForceOut ();
        ContinueOKPanel.ForceOut ();

        isInGame = true;

    }

    public void ContinueByCoin()
    {


        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;

        // Play resumes only if UseCoin(100) reports success; otherwise a top message appears and
        // the continue panel stays open.
        if (tmpStorage.UseCoin (100))
        {
            ContinuePanel.ForceOut ();

            isInGame = true;

        }
        else
        {
            Immortal<MasterManager>.GetInstance ().CallTopMessage (false, "コンティニューには１００Ｇ必要です！");

        }


    } 




    /// <summary>
    /// Runs every frame from Update. The video button is shown only while PlayButton reports
    /// loaded, and nothing is changed when there is no manager instance.
    /// </summary>
    public void VideoCheck()
    {

        MasterManager mm = Immortal<MasterManager>.GetInstance ();
        if (null == mm)
        {
            return;
        }

        if (true == mm.gameObject.GetComponent<PlayButton> ().loaded)
        {

            VideoButton.SetActive (true);
        }
        else
        {

            VideoButton.SetActive (false);
        }

    }


    public void ShowVideo()
    {
        // VideoShowDone is passed as the callback for when the video finishes.
        Immortal<MasterManager>.GetInstance ().gameObject.GetComponent<PlayButton> ().Show (VideoShowDone);
    }

    /// <summary>
    /// Replaces the continue panel with the OK panel, whose button resumes play through
    /// ContinueByMovie.
    /// </summary>
    public void VideoShowDone(int spot)
    {

        StorageColor tmpStorage = Immortal<MasterChildBase>.GetInstance () as StorageColor;

        ContinuePanel.ForceOut ();
        ContinueOKPanel.ForceIn ();

    }
}
