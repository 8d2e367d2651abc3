/*
 * Loads the Menu scene as soon as the singleton starts, on every consent path. Ad requests
 * complete at once: Show runs its callback immediately and TimeForAd always reports false.
 */
using UnityEngine;
using Lib.Singleton;
using UnityEngine.SceneManagement;

//---------------------------------------------------------------
public class Ads : Singleton<Ads>
{
	void Start()
	{
		CheckGDPRConsent();
	}

	//---------------------------------------------------------------
	void CheckGDPRConsent()
	{
		StartMenu();
	}

	//---------------------------------------------------------------
	void StartMenu()
	{
		 SceneManager.LoadScene("Menu");
	}

	//---------------------------------------------------------------
	public void OnGDPRConsentYes()
	{
		StartMenu();
	}

	//---------------------------------------------------------------
	public void OnGDPRConsentNo()
	{
		StartMenu();
	}

	//---------------------------------------------------------------
	public bool TimeForAd()
	{
		return false;
	}

	//---------------------------------------------------------------
	public void Show(System.Action callback) {
		// Callers put their scene load in this callback, so the load happens during this same
		// call.
		callback();
	}

	//---------------------------------------------------------------
	void AdPause()
	{
	}

	//---------------------------------------------------------------
	void AdResume()
	{
	}
}
