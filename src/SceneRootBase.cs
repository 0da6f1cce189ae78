/*
 * Base for a scene's root component: subclasses fill the begin and end actions, which run at Start
 * and at EndScene, and EndScene then reports to SceneManager.
 */
using UnityEngine;

public class SceneRootBase : SingletonMB<SceneRootBase>{
    protected System.Action onEndOfScene;
    protected System.Action onBeginOfScene;

    public static T GetInstance<T>() where T: SceneRootBase{
        return GameObject.Find(TallenorLibCore.SceneRootObjectName).GetComponent<T>();
    }

    /// <summary>
    /// Running SetupOnEvents in Awake lets overrides set onBeginOfScene before Start invokes it.
    /// </summary>
    void Awake() {
        SetupOnEvents();
    }

    protected virtual void SetupOnEvents() {
    }

    // Use this for initialization
    void Start () {
        if(onBeginOfScene != null ) {
            onBeginOfScene();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // シーン終了時、各モジュールが終了できたことを通知する
    public virtual void EndScene() {
        if(onEndOfScene != null) {
            onEndOfScene();
        }

        // GetType gives the concrete subclass name, not SceneRootBase.
        MasterChildBase.GetInstance<SceneManager>().CompleteSceneEnd(this.GetType().Name);
    }
}
