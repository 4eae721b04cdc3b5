/*
 * Draws the IMGUI overlay on the 960x640 virtual canvas: an info toggle that opens the menu, a
 * refresh button, the estimated-time label, the help picture and the menu. The static menu_on and
 * helpOn are read by ClickNodeControl, Control_Cam and RateApp to pause map input. helpOn starts
 * true, so help shows at launch. Closing the menu rebuilds PathFind's paths and re-runs any chosen
 * route. The menu sets Data.mode to 0 (route), 1 (view) or 2 (future map), moving the "Buttons"
 * and "Paths" objects away or back. The gray renderer dims the map behind overlays.
 */
using System;
using UnityEngine;

[Serializable]
public class Game_GUI : MonoBehaviour
{
	// Information window
	[NonSerialized]
	static public bool menu_on;

	public GUISkin	interface_skin = null;
	private Vector2	window_size = new Vector2(130, 35) * 2;

	[NonSerialized]
	static public Rect		infoRect = new Rect(Conf.X - 115, 25, 90, 90);
	[NonSerialized]
	static public Rect		refreshRect = new Rect(25, 25, 90, 80);
	
	[NonSerialized]
	static public int		show_time = 0;
	
	public GameObject		curMap = null;
	public GameObject		futureMap = null;
	
	[NonSerialized]
	static public bool		helpOn = true;
	public Texture2D		helpPic = null;
	
	public Material	btn_off = null;
	public Renderer	gray = null;
	
	public Texture2D	menu_image = null;
	[NonSerialized]
	static public Rect	menu_size = new Rect((Conf.X - 598) * 0.5f, (Conf.Y - 398) * 0.5f, 598, 398);
	[NonSerialized]
	static public Rect	menu_size2 = new Rect((Conf.X - 598) * 0.5f - 100, (Conf.Y - 398) * 0.5f - 20, 598, 398);
	
	private bool	routeOn = true;
	private Rect	routeBtnRect = new Rect(235, 95, 60, 60);
	private Rect	viewBtnRect = new Rect(395, 95, 60, 60);
	private Rect 	sliderRect = new Rect(235, 170, 203, 40);
	private Rect 	minsRect  = new Rect(380, 170, 203, 40);
	/// <summary>
	/// This Rect is inside the menu group, so its coordinates are group-relative; (598 - 460) / 2 =
	/// 69 centers it.
	/// </summary>
	private Rect 	btnsRect  = new Rect((menu_size.width - 460) * 0.5f, 250, 460, 200);
	
	private Rect	fullRect = new Rect(0, 0, Conf.X, Conf.Y);
	private Rect	okRect = new Rect((Conf.X - 202) * 0.5f, 450, 202, 40);
	private Rect	timeRect = new Rect((Conf.X - 260) * 0.5f, 50, 260, 50);
	
    void OnGUI()
    {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,
                                    new Vector3(Screen.width / Conf.X, Screen.height / Conf.Y, 1));
		
		GUI.skin = interface_skin;
		
		// The toggle is offered only while help and the rating screen are closed. A returned value
		// that differs from menu_on means it was clicked this event.
		if(!helpOn && !RateApp.rateScreenOn)
			if(menu_on != GUI.Toggle(infoRect, menu_on, string.Empty, "btn"))
			{
				menu_on = !menu_on;
				helpOn = false;
				// On close, PathFind's paths are rebuilt before an existing route is searched
				// again, so menu changes such as transfer time can affect it.
				if(!menu_on)
				{
					PathFind.InitialPaths();	
					gray.enabled = false;
					if(ClickNodeControl.end_node != -1)
						PathFind.FindPath(ClickNodeControl.start_node, ClickNodeControl.end_node);
				}
				else
					gray.enabled = true;
			}
		
		// Refresh appears only in route mode with a start chosen, and the time label only once an
		// end is set.
		if(ClickNodeControl.start_node != -1 && Data.mode == 0)
			if(GUI.Button(refreshRect, string.Empty, "refleash"))
				Refresh();
		
		if(ClickNodeControl.end_node != -1 && Data.mode == 0)
			TimeWindow();
		
		// Help takes precedence, so while it shows, the menu is hidden but menu_on keeps its
		// value.
		if(helpOn)
			DrawHelp();
		else if(menu_on)
			DrawMenu();
	}
	
	public void DrawMenu()
	{
		// Draws the menu 1.1 times larger, still scaled to the real screen like the rest.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, 
                            new Vector3(1.1f * Screen.width / Conf.X, 1.1f * Screen.height / Conf.Y, 1));
		
		GUI.BeginGroup(menu_size2, menu_image);
		
		// A toggle returns its value unchanged until it is clicked.
		if(routeOn != GUI.Toggle(routeBtnRect, routeOn, string.Empty, "radio"))
			RouteMode();
		// This radio is drawn with !routeOn, so a return equal to routeOn means it flipped. For
		// example, with routeOn true it shows false, and a click returns true, calling ViewMode.
		if(routeOn == GUI.Toggle(viewBtnRect, !routeOn, string.Empty, "radio"))
			ViewMode();
		// The cast truncates, so transfer_time is a whole number of minutes from 0 to 10,
		// rewritten on every GUI event while the menu is drawn.
		PathFind.transfer_time = (int)GUI.HorizontalSlider(sliderRect, PathFind.transfer_time, 0f, 10f);
		GUI.Label(minsRect, "" + PathFind.transfer_time + " min");
		
		GUILayout.BeginArea(btnsRect);
		
		GUILayout.BeginHorizontal();
		
		if(GUILayout.Button("Future Map", "btnFuture"))
			FutureMap();
		
		GUILayout.Space(20);
		
		if(GUILayout.Button("Rate This App", "btnHelp"))
			RateApp.Rate();
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		
		if(GUILayout.Button("Help", "btnHelp"))
			helpOn = true;
		
		GUILayout.Space(20);
		
		// Full or upgraded installs get "More Apps"; others get the purchase-restore button in the
		// same slot.
		if(Conf.IsFull || UpgradeDialog.upgraded)
		{
			if(GUILayout.Button("More Apps"))
				More();
		}
		else
		{
			if(GUILayout.Button("Restore Purchase", GUILayout.Width(220)))
				StoreKitBinding.restoreCompletedTransactions();
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		GUI.EndGroup();
	}
	
	public void DrawHelp()
	{
		GUI.DrawTexture(menu_size, helpPic);
		
		if(GUI.Button(okRect, "I Know", "orange"))
		{
			helpOn = false;
			// The dimming stays if the menu is still open underneath.
			if(!menu_on)
				gray.enabled = false;
		}
	}
	
	public void TimeWindow()
	{
		GUI.Label(timeRect, "Est. Time: " + show_time + "min", "time");
	}
	
	public void Refresh()
	{
		// Clears both selection ids and hides every marker and segment. show_time is left as is;
		// its label hides because end_node is -1.
		DrawGraph.HideNode(-1);	
		ClickNodeControl.start_node = -1;
		ClickNodeControl.end_node = -1;
		
		GameObject[] paths = GameObject.FindGameObjectsWithTag("Path");
		foreach(GameObject go in paths)
			go.renderer.enabled = false;
		
	}
	
	public void RouteMode()
	{
		routeOn = true;
		Data.mode = 0;
		
		// Restores Buttons and Paths to (480, 320) in x and y, keeping z. The positions are
		// absolute, so this undoes any number of the relative +10000 shifts.
		GameObject.Find("Buttons").transform.position = new Vector3(Conf.Default_Cam_Pos.x,
					GameObject.Find("Buttons").transform.position.y,
					GameObject.Find("Buttons").transform.position.z);
		GameObject.Find("Buttons").transform.position = new Vector3(
					GameObject.Find("Buttons").transform.position.x, Conf.Default_Cam_Pos.y,
					GameObject.Find("Buttons").transform.position.z);
		
		GameObject.Find("Paths").transform.position = new Vector3(Conf.Default_Cam_Pos.x,
					GameObject.Find("Paths").transform.position.y,
					GameObject.Find("Paths").transform.position.z);
		GameObject.Find("Paths").transform.position = new Vector3(
					GameObject.Find("Paths").transform.position.x, Conf.Default_Cam_Pos.y,
					GameObject.Find("Paths").transform.position.z);
		
		curMap.SetActiveRecursively(true);  
		futureMap.SetActiveRecursively(false);  
	}
	
	public void ViewMode()
	{
		routeOn = false;
		Data.mode = 1;
		
		// The +10000 shift moves markers and segments far beyond the clamped camera range, so they
		// are neither seen nor hit by raycasts. The shift is relative and adds up on repeated
		// calls.
		GameObject.Find("Buttons").transform.position = new Vector3(GameObject.Find("Buttons").transform.position.x + 10000,
					GameObject.Find("Buttons").transform.position.y,
					GameObject.Find("Buttons").transform.position.z);
		
		GameObject.Find("Paths").transform.position = new Vector3(GameObject.Find("Paths").transform.position.x + 10000,
					GameObject.Find("Paths").transform.position.y,
					GameObject.Find("Paths").transform.position.z);
		
		curMap.SetActiveRecursively(true);  
		futureMap.SetActiveRecursively(false);  
	}
	
	public void FutureMap()
	{
		routeOn = true;
		// Unlike ViewMode, this also closes the menu and removes the dimming directly, then swaps
		// the active map objects.
		Data.mode = 2;
		
		GameObject.Find("Buttons").transform.position = new Vector3(GameObject.Find("Buttons").transform.position.x + 10000,
					GameObject.Find("Buttons").transform.position.y,
					GameObject.Find("Buttons").transform.position.z);
		
		GameObject.Find("Paths").transform.position = new Vector3(GameObject.Find("Paths").transform.position.x + 10000,
					GameObject.Find("Paths").transform.position.y,
					GameObject.Find("Paths").transform.position.z);
		
		menu_on = false;
		gray.enabled = false;
		curMap.SetActiveRecursively(false);  
		futureMap.SetActiveRecursively(true);  
	}
	
	public void More()
	{
		// Opens a store search on iOS or Android; on other platforms nothing happens.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL("itms://itunes.com/apps/calratro");
		else if(Application.platform == RuntimePlatform.Android)
			Application.OpenURL("market://search?q=calratro");
	}
}
