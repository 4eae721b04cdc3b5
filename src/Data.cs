using System;
using UnityEngine;

[Serializable]
public class Data : MonoBehaviour
{
	// Platform.
	// 0x00:(PC)standalone windows
	// 0x01:(mobile)iOS
	// 0x02:(mobile)Android
	[NonSerialized]
	static public int runplatform = 0;
	
	// Control Mode.
	// 0x00:Route Mode
	// 0x01:View Mode
	[NonSerialized]
	static public int mode = 0;
	
	void Start()
	{
		// Runs once at startup; Control_Cam reads runplatform every frame to pick touch or mouse
		// input.
		Platform();	
	}
	
	
	void Platform()
	{
		// iOS and Android both map to 1, so Control_Cam uses the same touch handling for both.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			runplatform = 1;
		else if(Application.platform == RuntimePlatform.Android)
			runplatform = 1;
	}
}
