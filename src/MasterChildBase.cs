using UnityEngine;

/// <summary>
/// MasterChildのその層でだけ使われるメソッドのためのクラス
/// </summary>
public abstract class MasterChildBase : Immortal<MasterChildBase>, IMasterChild {

    /// <summary>
    /// Returns the T component on the object named TallenorLibCore.MasterObjectName.
    /// </summary>
    public static T GetInstance<T>() where T : MasterChildBase {
        return GameObject.Find(TallenorLibCore.MasterObjectName).GetComponent<T>();
    }

    protected MasterChildBase() {

    }

    void Start() {

    }

    void Update() {

    }

    public virtual void InitializeMasterChild() {
		
	}

    /// <summary>
    /// Overrides of InitializeMasterChild must end by calling this, or the master's queue never
    /// reaches later children.
    /// </summary>
    public virtual void OnEndOfInitializeMasterChild() {
        Immortal<MasterManager>.GetInstance().DoNextInitialize();
    }
}
