/*
 * Shows a prompt titled with the saved "Name" preference and wires two buttons: one hands the
 * current Android activity to a Java helper when a given package is installed, or otherwise opens
 * the saved "Url"; the other loads scene 8.
 */
using UnityEngine;

public class LaunchPrompt : MonoBehaviour
{
	public UIButton btn_Tongyi;
	public UIButton btn_Zanbu;
	public UILabel title;
	private AndroidJavaObject jo;
	// Use this for initialization
	void Start ()
	{
		// The extra child button is only ever switched on here, when the saved "Force" value is
		// "2".
		if (PlayerPrefs.GetString ("Force").Equals ("2")) {
			transform.Find ("btn_Jujue").gameObject.SetActive (true);
		}
		title.text = PlayerPrefs.GetString ("Name");
		// The delegates bind by method name, so renaming a handler breaks its button.
		EventDelegate onClick = new EventDelegate (this, "ClickBtn_Tongyi");
		btn_Tongyi.onClick.Add (onClick);
		onClick = new EventDelegate (this, "ClickBtn_Zanbu");
		btn_Zanbu.onClick.Add (onClick);
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		// Kept for the Java call in ClickBtn_Tongyi.
		jo = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	public void ClickBtn_Tongyi ()
	{
		if (AppCheck.CheckApkInstall.hasApp ("com.xmcy.hykb")) {
			AndroidJavaClass o = new AndroidJavaClass ("com.fgs.mytiaozhuan.appMainActivity");
			o.CallStatic ("launchAppDetail", jo);
		} else {
			Application.OpenURL (PlayerPrefs.GetString ("Url"));
		}
	}

	public void ClickBtn_Zanbu ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (8);
	}
}
