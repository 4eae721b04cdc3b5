/*
 * Turns a short click or tap on a station marker into a route request. A press records the pointer
 * position. On release, the code ignores the click if an overlay is open, if the pointer is over
 * one of the two GUI buttons, or if the pointer moved 30 pixels or more. Otherwise it raycasts
 * from the main camera. The selection lives in the static start_node and end_node, where -1 means
 * unset; Game_GUI also reads and resets them. The first hit sets the start, a second hit on the
 * same marker clears it, and a different marker becomes the end only if Allowed passes.
 */
using System;
using UnityEngine;

[Serializable]
public class ClickNodeControl : MonoBehaviour
{
	[NonSerialized]
	static public int	start_node = -1;
	[NonSerialized]
	static public int	end_node = -1;
	
	/// <summary>
	/// Set on press and compared on release; a move under mouse_area pixels counts as a click, so
	/// camera drags never select stations.
	/// </summary>
	private Vector2	mouse_start;
	private float 	mouse_area = 30;
	
	void Update()
	{
		Click();
	}
		
	
	public void Click()
	{
        if (Game_GUI.menu_on || Game_GUI.helpOn || RateApp.rateScreenOn || UpgradeDialog.upgradeOn) return;

		if (Input.GetKeyDown(KeyCode.Mouse0))
			mouse_start = Input.mousePosition;
		if (Input.GetKeyUp(KeyCode.Mouse0))
		{
			if(ClickOnGUIBtn()) return;
			
			if(Vector2.Distance(mouse_start, Input.mousePosition) < mouse_area)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit))
				{
					if(hit.collider.tag == "Button")
					{
						if(start_node == -1)
						{
							// Marker GameObject names are parsed as node ids, so a Button-tagged
							// collider with a non-numeric name throws FormatException here.
							start_node = int.Parse(hit.collider.gameObject.name);
							DrawGraph.ShowNode(start_node);
						
						}else if (end_node == -1)
						{
							if(start_node == int.Parse(hit.collider.gameObject.name))
							{
								DrawGraph.HideNode(start_node);
								start_node = -1;
							}else
							{
								end_node = int.Parse(hit.collider.gameObject.name);
                                if (Allowed(start_node, end_node))
									PathFind.FindPath(start_node, end_node);
								else
								{
                                    UpgradeDialog.upgradeOn = true;
									// A refused end is not kept, so closing the menu cannot route to it.
									end_node = -1;
								}
							}
						}else
						{
							// With a route already shown, a different marker re-routes from the
							// same start, and a hit on the start does nothing. A refused marker
							// keeps the previous end and route.
							int temp = int.Parse(hit.collider.gameObject.name);
							if(temp != start_node)
							{
								if(Allowed(start_node, temp))
								{
									end_node = temp;
									PathFind.FindPath(start_node, end_node);
								}
								else
									UpgradeDialog.upgradeOn = true;
							}
						}
					}
				}
			}
		}
	}
	
	public bool ClickOnGUIBtn()
	{
		Vector2 tempMouse = Input.mousePosition;
		// Input.mousePosition has its origin at the bottom left and GUI Rects at the top left, so
		// y is flipped; both are scaled from screen pixels to the virtual GUI space.
		tempMouse.x = Input.mousePosition.x * Conf.X / Screen.width;
		// For example, on a 1920x1080 screen a release at (960, 1080) maps to (480, 0), the top
		// middle of the 960x640 canvas.
		tempMouse.y = (Screen.height - Input.mousePosition.y) * Conf.Y / Screen.height;
		
		bool click = false;
		
		if(Game_GUI.infoRect.Contains(tempMouse))
			click = true;
		
		if(Game_GUI.refreshRect.Contains(tempMouse))
			click = true;
		
		return click;
	}
	
	/// <summary>
	/// Passes everything when full or upgraded. Otherwise ids of 1000 or more drop by 1000 and fail
	/// above 10, and then both ids must be 52 or less. For example, 1003 and 40 become 3 and 40 and
	/// pass, while 1011 (11) or 60 fails.
	/// </summary>
	public bool Allowed(int _start, int _end)
	{
		int start = _start;
		int end = _end;
		
		if(Conf.IsFull)
			return true;
		
		if(UpgradeDialog.upgraded)
			return true;
		
		if(start >= Conf.transfer_base_int)
		{
			start -= Conf.transfer_base_int;
			if(start > 10)
				return false;
		}
		
		if(end >= Conf.transfer_base_int)
		{
			end -= Conf.transfer_base_int;
			if(end > 10)
				return false;
		}
		
		if(start <= 52 && end <= 52)
            return true;
        else
            return false;
	}
}
