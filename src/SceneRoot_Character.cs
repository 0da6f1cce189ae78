/*
 * Runs the character-select scene. Awake hides the back panel at once, shows the saved coin count
 * and previews the saved character. It also registers a scene-begin handler that builds the
 * 12-icon grid and then slides the panel back in. OnIconPressed loads the chosen model and name,
 * and shows Select or Buy depending on whether the PlayerPrefs key "Chr" plus the index holds 1.
 * Buying spends 1000 coins through StorageColor and marks the character as owned. Selecting saves
 * the index under "Character" and returns to the home scene.
 */
using UnityEngine;
using System.Collections;
using GlobalDefine_Space;

public class SceneRoot_Character : SceneRootBase {

	public NumberDisplay coinText;

	public GameObject Grid;
	public GameObject GridParts;

	public Sprite[] icon;
	public GameObject[] model;
	public Sprite[] text;

	public GameObject[] IconInstance;

	private int currentCharacterID;
	public GameObject BuyBtn;
	public GameObject SelectBtn;
	public GameObject HideScreen;
	public GameObject BuyPopUp;

	public GameObject Mother;
	public GameObject currentModel;
	public RectTransform ModelTarget;

	public UnityEngine.UI.Image NameText;
	
	#region implemented abstract members of SceneRootBase
	protected override void SetupOnEvents ()
	{
		onBeginOfScene += () => {
			Debug.Log("OnScenebegin");


			};
			
	}
	#endregion

	
	void Awake () 
	{
		onBeginOfScene += () => {

			Debug.Log("home scene begin");
			DelayInit();

		};

		GameObject.Find("BackPanel").BroadcastMessage("ForceOutImmediate");

		coinText.SetNumber( PlayerPrefs.GetInt("Coin") );

		StorageColor sc = Immortal<MasterChildBase>.GetInstance () as StorageColor;
		sc.SetCoin();

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save previews index 0, and
		// this runs before the icon grid exists.
		OnIconPressed( PlayerPrefs.GetInt("Character") );
	}

	public void DelayInit()
	{
		StartCoroutine( _DelayInit() );
	}

	public IEnumerator _DelayInit()
	{
		SoundManager.GetInstance ().StartBGM ((int)StorageColor.BGM.home);

		// Exactly 12 icons are built, so icon must hold at least 12 sprites; SetLockIcon reads
		// IconInstance, so it has to run after this loop.
		IconInstance = new GameObject[12];

		for( int n=0; n<12; n++ )
		{
			GameObject go = Instantiate(GridParts);
			IconInstance[n] = go;
			RectTransform rect = go.GetComponent<RectTransform>();

			rect.SetParent( Grid.GetComponent<RectTransform>() );
			rect.localScale = new Vector3(1,1,1);
			rect.localPosition = Vector3.zero;

			// SetImageData and SetID are delivered by name to whichever components on the new part
			// define them.
			go.SendMessage("SetImageData", icon[n]);
			go.SendMessage("SetID", n);
		}

		SetLockIcon();

		// The back panel that Awake hid immediately slides in 0.1 s after the grid is built.
		yield return new WaitForSeconds(0.1f);
		GameObject.Find("BackPanel").BroadcastMessage("ForceIn");

	}

	public void OnIconPressed(int id)
	{
		// Owned characters show Select; all others show Buy and the cover screen.
		if( PlayerPrefs.GetInt("Chr"+id) == 1 )
		{
			SelectBtn.SetActive(true);
			BuyBtn.SetActive(false);
			HideScreen.SetActive(false);
		}
		else
		{
			SelectBtn.SetActive(false);
			BuyBtn.SetActive(true);
			HideScreen.SetActive(true);
		}

		currentCharacterID	=	id;
		Load3D(id);
		NameText.sprite		=	text[id];
	}

	public void OnSelectPressed()
	{
		SoundManager.GetInstance ().StartSE ((int)StorageColor.SE.Decide);
		PlayerPrefs.SetInt("Character", currentCharacterID);
		Immortal<MasterManager>.GetInstance ().ChangeScene ("home");
	}

	public void OnBackPressed()
	{
		Immortal<MasterManager>.GetInstance ().ChangeScene ("home");
	}

	public void OnBuyPressed()
	{
		BuyPopUp.SendMessage("ForceIn");
	}

	public void OnBuyOKPressed()
	{
		BuyPopUp.SendMessage("ForceOut");

		StorageColor sc = Immortal<MasterChildBase>.GetInstance () as StorageColor;
		// On success the owned flag is saved and the buttons and lock icons are refreshed; on
		// failure only a top message is shown.
		if( sc.UseCoin(1000) )
		{
			PlayerPrefs.SetInt("Chr"+currentCharacterID, 1);
			OnIconPressed(currentCharacterID);
			SetLockIcon();

			StartCoroutine(BuySound());
		}
		else
		{
			Immortal<MasterManager>.GetInstance().CallTopMessage(true, "Goldが足りません！");
		}
	}

	private IEnumerator BuySound()
	{
		yield return new WaitForSeconds(1.0f);
		SoundManager.GetInstance().StartSE( (int)StorageColor.SE.Buy );
	}

	private void SetLockIcon()
	{
		// Only unlocks owned icons and never re-locks one.
		for( int n=0; n<IconInstance.Length; n++ )
		{
			if( PlayerPrefs.GetInt("Chr"+n) == 1)
			{
				IconInstance[n].SendMessage("SetLock", false);
			}
		}
	}

	public void Load3D(int id)
	{
		// Icon indices start at 0 and resource names at 1, so id 4 loads Friend_005.
		id	+=	1;

		// The previous preview is destroyed so that only one model stays under Mother.
		if( currentModel )
		{
			Destroy(currentModel);
		}

		string str = "Friend_"+ string.Format("{0:D3}", id);
		GameObject go = (GameObject)Instantiate( Resources.Load(str) );
		go.transform.SetParent(Mother.transform);
		go.GetComponent<RectTransform>().localPosition	=	new Vector3(0, 10, 0);
		go.GetComponent<RectTransform>().sizeDelta		=	new Vector2(230, 230);
		go.GetComponent<Character>().SetDirection(SceneRoot_Game.AnswerDirection.DOWN_LEFT, true);
		currentModel	=	go;
	}

	public	void Update()
	{
	}
}
