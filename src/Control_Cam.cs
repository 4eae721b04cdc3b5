/*
 * Pans and zooms the orthographic main camera and keeps it inside bounds that follow the zoom
 * level. Each frame, Update quits on Escape and then does nothing while the menu, help or rating
 * screen is open. Otherwise it dispatches on Data.runplatform to mouse and keyboard or touch
 * handling, then clamps the position with AdjustmentPos. Zoom changes orthographicSize, clamps it
 * to Conf.Zoom_Range and recomputes the static limits through SetBorder, so the limits always
 * match the current size. Start computes them once so the first clamp has values.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Cam : MonoBehaviour
{
	public Vector2	touch_start_pos;
	public Vector2	touch_start_pos2;
	
	public Vector2	touch_temp_pos;
	public float		touch_dis;
	
	public Vector3	cam_start_pos;
	
	public Vector2  move_offset;
	
	[NonSerialized]
	static public Vector2	cam_limit_x;
	[NonSerialized]
	static public Vector2	cam_limit_y;
	
	void Start()
	{
		SetBorder();
	}
	
	void Update ()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if(Game_GUI.menu_on || Game_GUI.helpOn || RateApp.rateScreenOn)
			return;
		
		if(Data.runplatform == 0)
			StandaloneControl();
		else if(Data.runplatform == 1)
			MobileControl();
		
		AdjustmentPos();
	}
	
	public void MobileControl()
	{
		if (Input.touchCount > 0)
		{
			var touch = Input.touches[0];
			
			Touch touch2 = new Touch();
			if(Input.touchCount > 1)
				touch2 = Input.touches[1];
			
			switch (touch.phase)
			{
				case TouchPhase.Began :
					touch_start_pos = touch.position;
					
					touch_temp_pos = touch.position;
					cam_start_pos = Camera.main.transform.position;
					
					break;
				case TouchPhase.Moved :
					if(Input.touchCount == 1)
					{
						// One-finger drag: the negated finger delta, in screen pixels, is added to
						// the camera position so the map follows the finger. Updating
						// touch_temp_pos makes each frame apply only the new motion.
						move_offset = -(touch.position - touch_temp_pos);
						Camera.main.transform.position = Camera.main.transform.position + (Vector3)move_offset;
						touch_temp_pos = touch.position;
					}
					break;
			}
			
			switch (touch2.phase)
			{
				case TouchPhase.Began :
					touch_start_pos2 = touch2.position;
					touch_dis = Vector2.Distance(touch.position, touch2.position);
					break;
				case TouchPhase.Moved :
					// Pinch: a growing finger distance zooms in at 0.5 per pixel. For example,
					// spreading from 200 to 240 pixels calls Zoom(20), and touch_dis then resets
					// so the next frame measures from 240.
					float temp_dis = Vector2.Distance(touch.position, touch2.position);
					
					Zoom((temp_dis - touch_dis) * Conf.Zoom_Speed_M);

					touch_dis = temp_dis;
					break;
			}
		}
	}
	
	public void StandaloneControl()
	{
		if(Input.GetButton("Fire1"))
		{
			// While Fire1 is held, the camera moves opposite to the Horizontal and Vertical axes,
			// scaled by Move_Speed.
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - (Input.GetAxis("Horizontal") * Conf.Move_Speed), 
				Camera.main.transform.position.y, Camera.main.transform.position.z);
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - (Input.GetAxis("Vertical") * Conf.Move_Speed),
				Camera.main.transform.position.z);
		}
		// Each wheel step is multiplied by 200. For example, +0.1 reduces orthographicSize by 20,
		// which zooms in.
		if(Input.GetAxis("Mouse ScrollWheel") != 0)
			Zoom(Input.GetAxis("Mouse ScrollWheel") * Conf.Zoom_Speed);
	}
	
	public void Zoom(float _value)
	{
		// A positive value shrinks the view, which zooms in. The size is clamped before the
		// borders are recomputed from it.
		Camera.main.orthographicSize -= _value;
		AdjustmentZoom();
		SetBorder();
	}
	
	public void AdjustmentZoom()
	{
		if(Camera.main.orthographicSize < Conf.Zoom_Range.x)
			Camera.main.orthographicSize = Conf.Zoom_Range.x;
		else if(Camera.main.orthographicSize > Conf.Zoom_Range.y)
			Camera.main.orthographicSize = Conf.Zoom_Range.y;
	}
	
	public void SetBorder()
	{
		// The half-height is orthographicSize and the half-width is 1.5 times that, the ratio of
		// the 960x640 canvas. The map spans 0 to twice Default_Cam_Pos. At size 320 both ranges
		// collapse to (480, 320), pinning the fully zoomed-out camera; at size 60 x runs 90 to 870
		// and y runs 60 to 580.
		cam_limit_x.x = Camera.main.orthographicSize * 1.5f;
		cam_limit_x.y = Conf.Default_Cam_Pos.x * 2 - cam_limit_x.x;
		cam_limit_y.x = Camera.main.orthographicSize;
		cam_limit_y.y = Conf.Default_Cam_Pos.y * 2 - Camera.main.orthographicSize;
	}
	
	public void AdjustmentPos()
	{
		// Each axis is clamped separately every frame after input handling, so a pan past the edge
		// is pulled back before the frame renders.
		if(Camera.main.transform.position.x < cam_limit_x.x)
			Camera.main.transform.position = new Vector3 (cam_limit_x.x, 
				Camera.main.transform.position.y, Camera.main.transform.position.z);
		else if(Camera.main.transform.position.x > cam_limit_x.y)
			Camera.main.transform.position = new Vector3 (cam_limit_x.y, 
				Camera.main.transform.position.y, Camera.main.transform.position.z);

		if(Camera.main.transform.position.y < cam_limit_y.x)
			Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, 
				cam_limit_y.x, Camera.main.transform.position.z);
		else if(Camera.main.transform.position.y > cam_limit_y.y)
			Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, 
				cam_limit_y.y, Camera.main.transform.position.z);

	}
}
