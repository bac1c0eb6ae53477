/*
 * Static debug helpers. Log forwards to Debug.Log only while the debug flag is true, and DrawLine
 * draws a screen-space line in GL immediate mode using a material built on first use.
 */
using UnityEngine;

public class D 
{
  public static bool debug = true;
	
  public static void Log(string text)
  {
    if (debug)
    {
      Debug.Log(text);
    }
  }
  
   public static Material mat;
  public static Texture2D lineTex;
   
  /// <summary>
  /// Takes points in pixels and divides them by the screen size into the 0..1 range that LoadOrtho
  /// expects; for example, x = 480 on a 960-wide screen gives 0.5. GL drawing only shows when
  /// called during rendering.
  /// </summary>
  public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) {
      if (!mat) {
          mat = new Material( "Shader \"Hidden/Invert\" {" +
                              "SubShader {\tPass {\t}}" +
                              "}");
      }
 
      GL.PushMatrix();
      mat.SetPass( 0 );
      GL.LoadOrtho(); // this makes (0,0) the bottom left of the screen and (1,1) the upper right


      GL.Begin( GL.LINES );

      GL.Color( color );
      GL.Vertex(new Vector3(pointA.x/Screen.width, pointA.y/Screen.height, 0));
      GL.Vertex(new Vector3(pointB.x/Screen.width, pointB.y/Screen.height, 0));

      GL.End();
      GL.PopMatrix();
  }
}
