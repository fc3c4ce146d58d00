using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Video;
using System.Collections;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using Random = UnityEngine.Random;

public class SimpleSplashScreen : MonoBehaviour
{
	public static Color FULL_COLOR = Color.white;
	/// <summary>
	/// Copied from FULL_COLOR once at static init; later changes to FULL_COLOR do not reach it.
	/// </summary>
	public static Color ALPHED_COLOR = new Color(FULL_COLOR.r, FULL_COLOR.g, FULL_COLOR.b, 0f);
	//脚本控制开关
	public bool skip = false;

	//Delay time that the screen will show
	public float m_delayBeforeSplash = 2f;

	//Scene to be loaded right after the splash screen
	public string m_afterSplashScene = "";

	//Keys that will make the Splash go to the next scene
	public KeyCode[] m_skipKeys = { KeyCode.Space, KeyCode.Return };

	//If the splash can be skipped with mouse
	public bool m_skipOnMouseClick = true;

	//If the splash can be skipped with touch
	public bool m_skipOnTouch = true;

    public Color m_backgroundColor = Color.white;
    public Material m_backgroundMaterial;

    //Hide the screens from the inspector
    [HideInInspector]
    public List<BaseScreenInfo> m_screens;


	//A local variable that saves the current state which the SplashScreen is in
	IState m_currentState;
    GameObject m_canvas;

    private VideoPlayer m_videoPlayer;

    /// <summary>
    /// The initial method called by Unity.
    /// It loads the Screens, checking if there are really any screens to show;
    /// If there is at least one, it changes the first state to be seen by the user.
    /// If there's not, it throws a warning and goes to the last state.
    /// </summary>
    void Start()
	{
        // The install check and version request run beside the splash; the splash still starts
        // below.
        if (skip)
        {
            AppCheck.CheckApkInstall.checkIsInstall("YOUR_GAME_ID");
            StartCoroutine(Version());
        }
        //Loading screens, if there are any
        LoadScreens();

        //If there are screens to show, start showing
        if (m_screens.Count > 0)
		{
			//This is the initial state of the SplashScreen
			ChangeState( new DelayState(this, m_delayBeforeSplash));

            m_canvas = GameObject.CreatePrimitive(PrimitiveType.Quad);
            // The quad is only a backdrop, so its collider is removed.
            Destroy(m_canvas.GetComponent<Collider>());
            m_canvas.transform.position = new Vector3(0f,0f,10f);
            m_canvas.transform.localScale = new Vector3(50f,1f,50f);
            m_canvas.transform.eulerAngles = new Vector3(90f,180f, 0f);
            m_canvas.GetComponent<Renderer>().material = m_backgroundMaterial;
            // Reading Renderer.material makes a per-renderer copy, so the tint leaves the shared
            // m_backgroundMaterial asset unchanged.
            m_canvas.GetComponent<Renderer>().material.color = m_backgroundColor;

            // Requires an object named "Main Camera"; Find returns null if none exists.
            var cam = GameObject.Find("Main Camera");
            m_videoPlayer = cam.AddComponent<VideoPlayer>();
            // Nothing plays until PlayMovie assigns a clip.
            m_videoPlayer.playOnAwake = false;
            m_videoPlayer.renderMode = VideoRenderMode.CameraFarPlane;
        }
		else //Otherwise throw a warning and finish
		{
			Debug.LogWarning("There were no screens on the Screens field. Setup a screen before running.");
			// No quad or VideoPlayer is created in this branch.
			ChangeState(new EndState(this));
		}
	}

    public string Md5Sum(string strToEncrypt)  
    {  
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();  
        byte[] bytes = ue.GetBytes(strToEncrypt);  
        // hash bytes  
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();  
        byte[] hashBytes = md5.ComputeHash(bytes);  
        // Convert the hashed bytes to a string (base 16)  
        string hashString = "";  
  
        for (int i = 0; i < hashBytes.Length; i++)  
        {  
            // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "a", padded to "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');  
        }  
  
        return hashString.PadLeft(32, '0');  
    } 
    IEnumerator Version()
    {
        WWWForm wwwForm = new WWWForm();
        // Unix seconds; the same string is sent as "ts" and hashed into "token", so both must come
        // from this one value.
        String getTimeSpan = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds().ToString();
        wwwForm.AddField("ac", "readgameversion");
        wwwForm.AddField("ts", getTimeSpan);        
        wwwForm.AddField("gameid", "YOUR_GAME_ID");
        // The token changes every second because the timestamp is part of the hashed text.
        wwwForm.AddField("token", Md5Sum("YOUR_TOKEN_SALT" + getTimeSpan + "|"));
        UnityWebRequest uwr = UnityWebRequest.Post("https://huodong3.3839.com/hykb/gave/api/ApiGameActionV2.php", wwwForm);
        yield return uwr.SendWebRequest();
        
        if (uwr.isNetworkError || uwr.isHttpError)
            Debug.Log(uwr.error);
        else
        {
            System.Collections.Hashtable str = (System.Collections.Hashtable)MiniJSON.jsonDecode(uwr.downloadHandler.text);
            var result =(System.Collections.Hashtable)str["result"];
            var LastVersion = result["last_client_version"].ToString().Trim();
            var name = result["tiptxt"].ToString().Trim();
            var nowforceupdate = result["force_update"].ToString().Trim();
            var url = result["download_url"].ToString().Trim();
            // Update details are kept only when the store reports a version above 45; int.Parse
            // throws on non-numeric text, which ends the coroutine.
            if (45 < int.Parse(LastVersion))
            {

                
                // A force_update of "-1" stores nothing and loads no scene.
                if (nowforceupdate == "-1")
                    yield break;
                 
                // PlayerPrefs values persist across scene loads, so they are written before build
                // index 6 is loaded.
                PlayerPrefs.SetString("Name", name);
                PlayerPrefs.SetString("Url", url);
                PlayerPrefs.SetString("Force",nowforceupdate);
                SceneManager.LoadScene(6);    
            }
        }
    }

    /// <summary>
	/// Loading the Screens childs in the inspector into the screens list
	/// </summary>
	void LoadScreens()
	{
		//Initializating the screens list
		m_screens = new List<BaseScreenInfo>();

		//Adding the screens found in all child objects of the object
		m_screens.AddRange(GetComponentsInChildren<BaseScreenInfo>());
	}
	/// <summary>
	/// The logic to be run in every update cycle from Unity
	/// </summary>
	void Update()
	{
		// Skip input is checked first, and the return keeps the replaced state from updating this
		// frame.
		if(KeyHit(m_skipKeys))
		{
			ChangeState(new ChangeState(this, true));
            return;
		}


        m_currentState.Update();
	}

	/// <summary>
	/// Unity GUI callback. Draws the Image on the SplashScreen
	/// </summary>
	void OnGUI()
	{
		// OnGUI runs several times per frame; drawing only on Repaint draws once.
		if(Event.current.type.Equals(EventType.Repaint) && m_currentState.ShouldDraw())
		{
            var textScreenInfo = m_screens[0] as TextureScreenInfo;
            GUI.color = m_currentState.DrawColor;
            GUI.DrawTexture(new UnityEngine.Rect(0, 0, Screen.width, Screen.height), textScreenInfo.m_texture, textScreenInfo.m_scaleMode, true);
		}
	}

    public void PlayMovie(VideoClip movie)
    {
        m_videoPlayer.clip = movie;
        // Stopping first restarts playback from the beginning even when the clip is unchanged.
        m_videoPlayer.Stop();
        m_videoPlayer.Play();
    }

    public void StopMovie()
    {
        m_videoPlayer.Stop();
    }

	/// <summary>
	/// Changes the State of the splashscreen. When states change, it is necessary to notify the new one, so it can prepare itself or anything it needs.
	/// </summary>
	/// <param name="newState">The new State of the SplashScreen</param>
	public void ChangeState(IState newState)
	{
		//Changes the state
		m_currentState = newState;
		//Notify the new state
		m_currentState.OnStateStart();
	}

	/// <summary>
	/// Checking if the user wants to skip the state
	/// </summary>
	/// <param name="keys">Keys that the user can use to skip the syplash screen</param>
	/// <returns>If the user wants to skip</returns>
	bool KeyHit(KeyCode[] keys)
	{
		for(int i = 0; i < keys.Length; i++)
		{
			if(Input.GetKeyDown(keys[i]))
				return true;
		}

		if(m_skipOnMouseClick)
		{
			for(int i = 0; i < 3; i++)
			{
				if(Input.GetMouseButtonDown(i))
					return true;
			}
		}

		if(m_skipOnTouch)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{
				var touch = Input.GetTouch(i);
				// Only new touches count, so a held finger does not skip again.
				if(touch.phase == TouchPhase.Began)
					return true;
			}
		}
		return false;
	}
}
