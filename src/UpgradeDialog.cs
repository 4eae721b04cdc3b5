/*
 * Shows a purchase prompt for the full version and records a successful purchase in PlayerPrefs,
 * so the component destroys itself on later starts. OnGUI draws the prompt while the static
 * upgradeOn flag is set; Yes starts a StoreKit purchase, and each outcome method clears connecting
 * so the buttons return.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeDialog : MonoBehaviour {
	
	static public string Pref_Upgraded = "Pref_Upgraded";
	static public bool upgraded = false;
	static public string purchaseID = "mrtfree_full";
	
	public Renderer gray;
	public GUISkin interface_skin;
	
	static public bool upgradeOn = false;

	/// <summary>
	/// Rects are laid out in a Conf.X by Conf.Y reference space; subtracting the width and halving
	/// centers them horizontally.
	/// </summary>
	private Rect upgradeRect = new Rect((Conf.X - 598) * 0.5f, (Conf.Y - 398) * 0.5f, 598, 398);
	public Texture2D upgradeBg;
	private Rect rateBtnsRect = new Rect((Conf.X - 400) * 0.5f, 400, 400, 300);
	static public string errorMsg = string.Empty;
	private Rect errorRect = new Rect((Conf.X - 500) * 0.5f, 310, 500, 300);
	private bool connecting = false;
	
	public void Start () {
		InitialStore();
		if (PlayerPrefs.GetInt(Pref_Upgraded, 0) == 1)
			upgraded = true;
		else
			upgraded = false; 
		if (upgraded)
			GameObject.Destroy(this);
	}
	
	public virtual void InitialStore() {
		string[] productIdentifiers = new string[] { purchaseID };
		StoreKitBinding.requestProductData(productIdentifiers);
	}
	
	public virtual void OnGUI () {
		if (upgradeOn) {
			// Scales that reference space to the actual screen size.
			GUI.matrix = Matrix4x4.TRS( Vector3.zero, Quaternion.identity, new Vector3(1.0f*Screen.width/Conf.X, 1.0f*Screen.height/Conf.Y, 1) );
			GUI.skin = interface_skin;
			GUI.DrawTexture(upgradeRect, upgradeBg);
			
			GUILayout.BeginArea(rateBtnsRect);
			GUILayout.BeginHorizontal();
			// Buttons are hidden while a purchase is in progress, blocking a second request.
			if (!connecting) {
				if( GUILayout.Button("Yes!", "orange") ) this.Upgrade();
				if( GUILayout.Button("No", "orange") ) {
					gray.enabled = false;
					upgradeOn = false;
					errorMsg = string.Empty;
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			GUI.Label(errorRect, errorMsg, "error"); 
		}	
    }
	
	public virtual void Upgrade() {
		connecting = true;
		StoreKitBinding.purchaseProduct(purchaseID, 1);
	}
	
	public virtual void PurchaseFailed() {
		connecting = false;
		errorMsg = "Purchase failed, please connect to Internet and try again.";
	}
	public virtual void PurchaseCancelled() {
		connecting = false;
	}	
	public virtual void PurchaseSuccessful() {
		connecting = false;
		upgradeOn = false;
	    Debug.Log( "purchased product:" );
		upgraded = true;
		// Persisting 1 here makes Start destroy this component on the next launch.
		PlayerPrefs.SetInt(Pref_Upgraded, 1);
	}
}
