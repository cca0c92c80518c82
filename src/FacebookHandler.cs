/*
 * Keeps one persistent Facebook SDK object for the whole game. The first instance survives scene
 * loads and either initialises the SDK or, if it is already initialised, records an app
 * activation; later copies destroy themselves. Login requests read permissions and stores a
 * callback that AuthCallback runs only when the user ends up logged in.
 */
using UnityEngine;
using Facebook.Unity;

using System.Collections.Generic;

using System;

public class FacebookHandler : MonoBehaviour
{
    public static FacebookHandler Instance;

    public Action OnLogSucces;

    private void Awake()
    {
        // A duplicate from a reloaded scene is removed before it can replace Instance or
        // initialise the SDK a second time.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
    }

    private void Init()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    public void Login(Action logSucces = null)
    {
        // Each call replaces any earlier callback; passing nothing means a successful login only
        // logs the token details.
        OnLogSucces = logSucces;

        Debug.Log("FACEBOOK: Login");

        var perms = new List<string>() { "public_profile", "email", "user_photos" };
        FB.LogInWithReadPermissions(perms, AuthCallback);

    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("Facebook SDK activated");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    private void AuthCallback(ILoginResult result)
    {
        Debug.Log("FB Log callback: " + FB.IsLoggedIn);
        if (FB.IsLoggedIn)
        {
            var aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }

            if (OnLogSucces != null)
            {
                OnLogSucces();
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }
}
