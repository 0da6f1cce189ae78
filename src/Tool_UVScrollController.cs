/*
 * Scrolls texture coordinates over time. Start chooses the target. For UI it is the RawImage's
 * uvRect. Otherwise it is the Renderer's first material, using _Diffuse for TALLENOR_BumpSpecular
 * and _MainTex for Default. Start then applies the start offset. Each frame, Update adds speed
 * times deltaTime to the current offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tool_UVScrollController : MonoBehaviour {

	public float MainMapSpeedU;
	public float MainMapSpeedV;
	public float NormalMapSpeedU;
	public float NormalMapSpeedV;
	public float SpecMapSpeedU;
	public float SpecMapSpeedV;
	public float StartOffsetU;
	public float StartOffsetV;
	private Material mainMat;
	private RawImage rawImage;

	public enum UV_ShaderTypeEnum
	{
		Default,
		TALLENOR_BumpSpecular,
		UI
	}
	public UV_ShaderTypeEnum shadertype;
	
	private string Name = "_MainTex";

	void Start () {
		if( shadertype == UV_ShaderTypeEnum.TALLENOR_BumpSpecular ) Name = "_Diffuse";
		if( shadertype == UV_ShaderTypeEnum.UI )
		{
			rawImage	=	GetComponent<RawImage>();
			// Width and height stay 1, so only the rect's position moves, and the normal and
			// specular speeds have no effect in UI mode.
			rawImage.uvRect		=	new Rect( StartOffsetU, StartOffsetV, 1.0f, 1.0f );
		}
		else
		{
			// Only the first material slot is scrolled.
			mainMat = GetComponent<Renderer>().materials[0];
			mainMat.SetTextureOffset(Name, new Vector2(StartOffsetU , StartOffsetV));
		}
	}

	void Update () {
		if( shadertype == UV_ShaderTypeEnum.UI )
		{
			float x = rawImage.uvRect.x + (Time.deltaTime * MainMapSpeedU);
			float y = rawImage.uvRect.y + (Time.deltaTime * MainMapSpeedV);
			rawImage.uvRect	=	new Rect( x, y, 1.0f, 1.0f );
		}
		else
		{
			float x = mainMat.GetTextureOffset(Name).x + (Time.deltaTime * MainMapSpeedU);
			float y = mainMat.GetTextureOffset(Name).y + (Time.deltaTime * MainMapSpeedV);
			mainMat.SetTextureOffset(Name , new Vector2(x , y ));
			// The normal and specular offsets are read and written only when their speeds are
			// nonzero, so materials lacking _Normal or _Specular are untouched at zero speed.
			if( NormalMapSpeedU != 0 || NormalMapSpeedV != 0 )
			{
				x = mainMat.GetTextureOffset("_Normal").x + (Time.deltaTime * NormalMapSpeedU);
				y = mainMat.GetTextureOffset("_Normal").y + (Time.deltaTime * NormalMapSpeedV);
				mainMat.SetTextureOffset("_Normal" , new Vector2(x , y ));
			}
			if( SpecMapSpeedU != 0 || SpecMapSpeedV != 0 )
			{
				x = mainMat.GetTextureOffset("_Specular").x + (Time.deltaTime * SpecMapSpeedU);
				y = mainMat.GetTextureOffset("_Specular").y + (Time.deltaTime * SpecMapSpeedV);
				mainMat.SetTextureOffset("_Specular" , new Vector2(x , y ));
			}
		}
	}
}
