/*
 * Keeps a single instance alive across scene loads and probes internetCheckURL to cache whether
 * the network answers. Update counts down to the next probe only outside the inGame state. The
 * coroutine records the result and chooses the next wait. CheckForInternetConnection just returns
 * the cached flag, which reads true until the first probe completes.
 */
using UnityEngine;
using System.Collections;

public class Persist : MonoBehaviour
{

	GameController gc;
	
	float time;
	
	public string internetCheckURL = "https://www.google.com";
	public bool isConnectedToInternet = true;
	private bool firstCheck = true;
	float reCheckInternet = 0.1f;

	private static Persist instance;
	void Awake()
	{
		if (instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	bool bChecking=false;

    void Update()
    {
	
        time += Time.deltaTime;

		if (gc == null)
		{
			gc = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		}

		if (gc.GetState() != GameController.GameState.inGame)		//no checking while playing, we want speed then
		{
			if ((reCheckInternet !=0) && (!bChecking) )
			{
				reCheckInternet -= Time.deltaTime;
				if (reCheckInternet <= 0)
				{
					// The large value parks the countdown while the probe runs. The coroutine then
					// replaces it with 10 s after a failed request or 200 s after a successful
					// one.
					reCheckInternet = 2000;
					StartCoroutine(checkInternetConnection());		//will call OnNoInternetConnection()
				}
			}
		}
	}

	IEnumerator checkInternetConnection()
	{
		bChecking = true;
		WWW www = new WWW(internetCheckURL);
		yield return www;
		if (www.error != null)
		{
			isConnectedToInternet = false;
			reCheckInternet = 10;
		}
		else
		{
			isConnectedToInternet = true;     
			reCheckInternet = 200;
		}
		firstCheck = false;
		bChecking = false;
	} 
	
	public bool CheckForInternetConnection()
	{
		if (firstCheck && !bChecking)
		{
			StartCoroutine(checkInternetConnection());		//start new one
		}
		return (isConnectedToInternet);
	}

}
