/*
 * Prompts for a rating on a timer until the app is rated for the current Conf.Version. Start marks
 * it rated if the version saved in PlayerPrefs matches, then starts a coroutine that ticks once
 * per second. Once the tick count passes the interval, the coroutine raises the dimmed prompt
 * whenever the menu and help are closed. When rated becomes true, through Rate here or from
 * Game_GUI's menu, the loop ends, the prompt flag clears and the object is destroyed. "Later" only
 * resets the count.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class RateApp : MonoBehaviour
{

	[NonSerialized]
	static public bool rated;
	[NonSerialized]
	static public string Pref_Rated_Version = "Pref_Rated_Version";
	
	public Renderer gray;
	
	public float	timer = 0;
	private float	interval = 120;
	
	public GUISkin	interface_skin = null;
	[NonSerialized]
	static public bool	rateScreenOn;
	private Rect rateScreenRect = new Rect((Conf.X - 500) * 0.5f, (Conf.Y - 300) * 0.5f, 500, 300);
	public Texture2D	rateScreenBg;
	private Rect rateBtnsRect = new Rect((Conf.X - 400) * 0.5f, 400, 400, 300);
	
	void Start()
	{
		string LastValue = PlayerPrefs.GetString (Pref_Rated_Version, "null");
		
		if (LastValue == Conf.Version)
			rated = true;
		
		StartCoroutine(AskForRating());
	}
	
	private IEnumerator AskForRating()
	{
		while(!rated)
		{
			// timer > 120 is first true after 121 ticks, about two minutes. It keeps growing, so a
			// prompt held back by the menu or help appears on the first tick after they close.
			if( timer > interval)
				if(!Game_GUI.menu_on && !Game_GUI.helpOn)
				{
					gray.enabled = true;
					rateScreenOn = true;
				}
			
			yield return new WaitForSeconds(1f);
			
			timer += 1;
		}

		// The flag is cleared before Destroy so other scripts stop treating the rating screen as
		// open.
		rateScreenOn = false;

		Destroy(gameObject);
	}
	
	static public void Rate()
	{
		rated = true;
		
		PlayerPrefs.SetString (Pref_Rated_Version, Conf.Version);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL(Conf.iPhoneRateLink);
		else if(Application.platform == RuntimePlatform.Android)
			Application.OpenURL(Conf.androidRateLink);
	}

	void OnGUI()
    {
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,
                                    new Vector3(Screen.width / Conf.X, Screen.height / Conf.Y, 1));
		
		GUI.skin = interface_skin;
		
		if(rateScreenOn)
		{
			GUI.DrawTexture(rateScreenRect, rateScreenBg);
			
			GUILayout.BeginArea(rateBtnsRect);
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Rate!", "orange"))
			{
				gray.enabled = false;
				// Rate sets rated, but the prompt stays flagged until the coroutine's next tick,
				// up to one second later.
				Rate();
			}
			
			if(GUILayout.Button("Later", "orange"))
			{
				gray.enabled = false;
				
				
				// Resetting timer brings the prompt back after another 121 ticks.
				timer = 0;
				rateScreenOn = false;
			}
			
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
}
