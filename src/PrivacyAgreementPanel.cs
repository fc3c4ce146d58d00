/*
 * Wires three buttons on a panel. Accepting requests four Android permissions, records the "Xieyi"
 * flag and loads scene 2. The second button loads scene 7, and the third quits the app. The
 * permission results are passed to empty callbacks, so they change nothing in this flow.
 */
using UnityEngine;
using HG;
public class PrivacyAgreementPanel : MonoBehaviour
{
	public UIButton btn_Tongyi;
	public UIButton btn_Jujue;
	public UIButton btn_Open;
	// Use this for initialization
	void Start ()
	{
		EventDelegate onClick = new EventDelegate (this, "ClickBtn_Tongyi");
		btn_Tongyi.onClick.Add (onClick);
		onClick = new EventDelegate (this, "ClickBtn_Jujue");
		btn_Jujue.onClick.Add (onClick);
		onClick = new EventDelegate (this, "ClickBtn_Open");
		btn_Open.onClick.Add (onClick);
	}

	public void ClickBtn_Tongyi ()
	{
		// The four requests are sent one after another without waiting for any answer.
		HG.PermissionManager.RequestPermission("android.permission.READ_PHONE_STATE", OnPermissionGranted, OnPermissionDenied);
		HG.PermissionManager.RequestPermission("android.permission.ACCESS_COARSE_LOCATION", OnPermissionGranted, OnPermissionDenied);
		HG.PermissionManager.RequestPermission("android.permission.ACCESS_FINE_LOCATION", OnPermissionGranted, OnPermissionDenied);
		HG.PermissionManager.RequestPermission("android.permission.WRITE_EXTERNAL_STORAGE", OnPermissionGranted, OnPermissionDenied);
		// The flag is set to 1 and the scene loads straight away, whatever the permission results
		// turn out to be.
		PlayerPrefs.SetInt ("Xieyi", 1);
		UnityEngine.SceneManagement.SceneManager.LoadScene (2);
	}

	public void ClickBtn_Open ()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (7);
	}

	public void ClickBtn_Jujue ()
	{
		Application.Quit ();
	}
	/// <summary>
	/// Both callbacks ignore the permission name they receive.
	/// </summary>
	private void OnPermissionGranted(string grantedPermission)
	{ }
	private void OnPermissionDenied(string deniedPermission)
	{ }
}
