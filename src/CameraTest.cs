/*
 * Each frame nudges the main camera's field of view so cube1's viewport x settles between 0.06 and
 * 0.1; three other methods size and center this camera's viewport rect from a width in pixels.
 */
using UnityEngine;

public class CameraTest : MonoBehaviour {

	public Transform cube1;
	public Transform cube2;

	void Start () {
		
	}
	
	void Update () {
		ZModified();
	}


	/// <summary>
	/// Width fraction is width/Screen.width and height is that times 1.2, both centered; e.g. width
	/// 540 on a 1080-wide screen gives 0.5 by 0.6 at (0.25, 0.2).
	/// </summary>
	void Triangular(float width){
		Camera camera = GetComponent<Camera>();

		float altura=1.2f; 
		float ancho =1f;
		float numerador=width/Screen.width;
		float alturaRect=numerador*(altura/ancho);
		Rect rect = new Rect();
		rect.x = (1 - numerador) / 2;
		rect.y= (1 - alturaRect) / 2;
		rect.height=alturaRect;
		rect.width=numerador;

		camera.rect=rect;
				
	}

	void ZModified()
	{
		Vector3 posCube1=Camera.main.WorldToViewportPoint(cube1.position);
		// Narrows the view by 10 degrees a second while x is above 0.1, widens it below 0.06, and
		// leaves it alone inside that band.
		if(posCube1.x>0.1f)
		{
			Camera.main.fieldOfView-=Time.deltaTime*10f;
		}else if(posCube1.x<0.06f)
		{
			Camera.main.fieldOfView+=Time.deltaTime*10f;
		}
		
	}


	void Definitive2(float width){
		Camera camera = GetComponent<Camera>();

		float widthScreen=width/Screen.width; 
		//Altura 0.75f; 
		//Anchura 1f;
		float aspectR=(1f/0.75f);
		float heightProyection =width / Screen.height;
		// Height fraction works out to width*0.75/Screen.height, so the rect is 4:3 in pixels;
		// e.g. 800 on 1600x900 gives 0.5 by 0.667.
		float heightScreen = heightProyection / aspectR;

		Rect rect = camera.rect;
		rect.width =widthScreen;
		rect.height = (heightScreen);
		rect.x=(1-widthScreen)/2;
		rect.y=(1-(heightScreen))/2;
		camera.rect=rect;
	}

	void Definitive(float width){

		float heightProyection = width / Screen.height;
		float aspectPhone = ((float)Screen.width)/ Screen.height;


		// scale reduces to Screen.width/width: below 1 the rect is full width with height scale,
		// otherwise full height with width 1/scale; e.g. 1440 on a 1920-wide screen gives width
		// 0.75 at x 0.125.
		float scale = aspectPhone / heightProyection;

		Camera camera = GetComponent<Camera>();
		Debug.Log("Scale: "+scale);
		if(scale<1){
			//Altura escalada
			Rect rect = camera.rect;
			rect.width = 1;
			rect.height = scale;
			rect.x=0;
			rect.y= (1-scale)/2;
			camera.rect=rect;

		}else{
			float scaleWidth = 1/scale;
			Rect rect = camera.rect;
			rect.width = scaleWidth;
			rect.height = 1;
			rect.x=(1-scaleWidth)/2;
			rect.y= 0;
			camera.rect=rect;

		}
	}
}
