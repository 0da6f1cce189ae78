/*
 * Handles pointer events for a UI button. SetColor recolors its Image and records whether it is an
 * answer button. Pointer down continues only when ID is -1 and pointer enter only when it is not;
 * both then look up the SceneRoot_Game object by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FlickButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler {
	public	int	ID;
	public	bool	isAnswer = false;		//解答ボタンはマウスオーバー後にマウスアップで解答となる

	public Image image
	{
		get
		{
			// The Image is fetched again on every access, so it always reflects the component
			// currently on this object.
			return GetComponent<Image>();
		}
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if ( ID != -1 ) {
			return;
		}
		SceneRoot_Game sceneRoot = GameObject.Find(TallenorLibCore.SceneRootObjectName).GetComponent<SceneRoot_Game>();
	}


	//色付け
	public	void	SetColor( Color col , bool isanswer = false ) {
		isAnswer = isanswer;
		image.color = col;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if ( ID == -1 ) {
			return;
		}
		SceneRoot_Game sceneRoot = GameObject.Find(TallenorLibCore.SceneRootObjectName).GetComponent<SceneRoot_Game>();
	}
	public void OnPointerExit(PointerEventData eventData)
	{
	}
}
