using System;
using UnityEngine;

[Serializable]
public class Conf : MonoBehaviour
{
	// 'True' if this app has been upgraded.  'False' if it hasn't been.
	[NonSerialized]
    static public bool IsFull;

	// Display Setting
	/// <summary>
	/// X and Y form the virtual 960x640 canvas; every OnGUI scales GUI.matrix by Screen size
	/// divided by these, so all Rects are in this space.
	/// </summary>
	[NonSerialized]
	static public float X = 480f * 2;
	[NonSerialized]
	static public float Y = 320f * 2;
	
	// Move Setting
	[NonSerialized]
	static public float Move_Speed = 0.001f;
	[NonSerialized]
	static public float Zoom_Speed = 200;
	[NonSerialized]
	static public float Zoom_Speed_M = 0.5f;
    
    // Size Setting
	[NonSerialized]
    static public Vector2 Zoom_Range = new Vector2(60,  160 * 2);
	[NonSerialized]
    static public float Default_Cam_Size = 160 * 2;
	[NonSerialized]
    static public Vector2 Default_Cam_Pos = new Vector2(480, 320);
	
	// Map Data
	/// <summary>
	/// Transfer stations are named this value plus an index, e.g. 1003; Allowed and ShowNode test
	/// against it.
	/// </summary>
	[NonSerialized]
	static public int transfer_base_int = 1000;
	[NonSerialized]
	static public int[] station_range = new int[5] { 0, 31, 56, 72, 102 };
	
	[NonSerialized]
	static public int[][] transfer_nodes = new int[][]
	{ new int[] {3, 29}, // 綠  -  紅
	  new int[] {7, 81}, // 藍 - 機
	  new int[] {12, 54}, // 橘 内湖 - 小南門
	  new int[] {13, 55}, // 橘 劍潭 - 西門
	  new int[] {15, 58}, // 橘 南京復興 - 中山
	  new int[] {20, 93}, // 橘 古亭 - 景安
	  new int[] {23, 32}, // 橘 台北橋 - 民權西路
	  new int[] {46, 87}, // 綠 - 淨
	  new int[] {53, 61, 73}, // 綠 - 松山 - 新店
	  new int[] {56, 102}, // 松 - 南港展覽館
	  new int[] {57, 100}, // 松 - 南港
	  new int[] {67, 85}}; // 板 - 轉
	
	[NonSerialized]
	static public string iPhoneRateLink = "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=APP_STORE_ID&type=Purple+Software";

	[NonSerialized]
	static public string androidRateLink = "market://details?id=com.calratro.mrt_android";
	
	/// <summary>
	/// Compared with the stored rated version, so changing this value makes RateApp ask again.
	/// </summary>
	[NonSerialized]
	static public string Version = "1.5";
}
