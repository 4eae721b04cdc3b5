/*
 * Colors station markers and shows path segments to display a route held in PathFind, and resets
 * them to idle. Start copies the inspector materials into statics so the static methods can use
 * them, which must happen before any ShowNode or HideNode call. PrintRoute walks the predecessor
 * chain in PathFind.thePoints from the end back to the start, lighting each node and the segment
 * to its predecessor, then stores PathFind.shortestDis in Game_GUI.show_time. Markers are found by
 * their id name, mapped through PathFind.drawNodes, and segments by "low-high" names.
 */
using System;
using UnityEngine;

[Serializable]
public class DrawGraph : MonoBehaviour
{
	
	[NonSerialized]
	static public Material[]	btn_mat;
	public Material[]			materials;
	
	[NonSerialized]
	static public Material		btn_transferMaterial;
	public Material		transferMaterial;
	
	void Start()
	{
		btn_mat = materials;	
		btn_transferMaterial = transferMaterial;
	}
	
	//-------------------------------------
	
	static public void PrintRoute (int _start, int _end)
	{
		int node_num;
		
		HideNode(-1);
		HideAllPaths();

		// show ending node
		
		node_num = PathFind.thePoints[_end];
		ShowNode(_end);
		ShowPath(_end, node_num);
		
		
		// The walk stops only when the chain reaches _start, so thePoints must lead back to it.
		while(node_num != _start)
		{
			// show node
			ShowNode(node_num);
			
			// show path
			ShowPath(node_num, PathFind.thePoints[node_num]);
			
			node_num = PathFind.thePoints[node_num];
		}

		// show starting node
		ShowNode(_start);
		
		
		Game_GUI.show_time = PathFind.shortestDis;
	}
	
	static public void ShowNode(int _node)
	{
		// color transfer nodes.
		if(_node > Conf.transfer_base_int)
		{
			// Ids above transfer_base_int are found by their own name and get the transfer
			// material without a drawNodes lookup.
			GameObject.Find("" + _node).renderer.material = btn_transferMaterial;
			return;
		}
		// color normal nodes.
		int id = PathFind.drawNodes[_node];
		// Slot 0 holds the idle material that HideNode uses, so line colors start at WhatStation +
		// 1.
		GameObject.Find("" + id).renderer.material = btn_mat[(int)WhatStation(_node) + 1];
	}

	static public void HideNode(int _node)
	{
		if(_node == -1)
		{
			// Hide All Nodes
			GameObject[] go = GameObject.FindGameObjectsWithTag("Button");
			foreach(GameObject child in go)
				child.renderer.material = btn_mat[0];
		}else
		{
		GameObject.Find("" + _node).renderer.material = btn_mat[0];
		}
	}
	
	static public void HideAllPaths()
	{
		GameObject[] go = GameObject.FindGameObjectsWithTag("Path");
		foreach(GameObject child in go)
			child.renderer.enabled = false;
		
	}
	
	static public void ShowPath(int _a, int _b)
	{
		string temp = null;
		
		GameObject go = null;
		
		// These two node pairs have dedicated segment objects instead of generated names.
		if((_a == 12 && _b ==13) || (_a == 13 && _b == 12))
			go = GameObject.Find("1003-1004a");
		else if((_a == 54 && _b ==55) || (_a == 55 && _b == 54))
			go = GameObject.Find("1003-1004b");
		else
		{
			_a = PathFind.drawNodes[_a];
			_b = PathFind.drawNodes[_b];
		
			// The smaller id comes first, so (7, 3) and (3, 7) both find "3-7". If no object has
			// that name, nothing is shown.
			if(_a > _b)
				temp = _b + "-" + _a;
			else
				temp = _a + "-" + _b;
		
			
			go = GameObject.Find(temp);
		}

		if(go)
			go.renderer.enabled = true;
	}
	
	static public STATION WhatStation(int _i)
	{
	
		int i = 0;

		STATION now = default(STATION);

		for(i = 0; i < Conf.station_range.Length; i++) 
		{
			// Keeps the last index whose bound is below _i. For example, 40 exceeds 0 and 31 but
			// not 56, giving 1; 31 gives 0, as does 0 through the default.
			if(_i > Conf.station_range[i])
				now = (STATION)i;
		}	
		return now;
	}
}
