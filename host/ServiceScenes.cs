// Scenes and objects of the outside services: the rate-us popup scene ("null", the name GameOverView loads), the
// cross-promotion splash (in the SplashScreen scene), the permission/notification test screen, the particle capture
// tool, and where the promotion server's host goes.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public static partial class Scenes
{
    private class ServiceSettings
    {
        public List<string> LocalHosts;
        public string ServedFolder;
    }

    private static void RegisterServiceScenes()
    {
        Engine.RegisterScene("null", BuildRateUs);
        Engine.RegisterScene("SplashScreen", () => { BuildSplash(); BuildCrossPromo(); });
        Engine.RegisterScene("PermissionTest", BuildPermissionTest);
        Engine.RegisterScene("ParticleCapture", BuildParticleCapture);
        PointHostsAtLocalServer();
    }

    // The hosts the code downloads from go to 127.0.0.1: a local server of the save folder's ServedFolder
    // when it exists, else a port nothing listens on (a network error).
    private static void PointHostsAtLocalServer()
    {
        ServiceSettings settings = Data.Load<ServiceSettings>("services.json");
        string folder = Path.Combine(Application.persistentDataPath, settings.ServedFolder);
        LocalServer.Stop();
        string server = Directory.Exists(folder) ? LocalServer.Start(folder) : "http://127.0.0.1:1";
        foreach (string host in settings.LocalHosts)
        {
            HttpGet.Hosts[host] = server;
        }
    }

    private static void BuildRateUs()
    {
        CosmoRateUsPopup popup = Blank.Create<CosmoRateUsPopup>("RateUsPopup");
        popup.Fader = Blank.Path(popup.transform, "Fader").AddComponent<Image>();
        popup.Panel = Blank.Path(popup.transform, "Panel");
        popup.Hand = Blank.Path(popup.Panel.transform, "Hand");
        popup.Shurikens = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            popup.Shurikens.Add(Blank.Path(popup.Panel.transform, "Shuriken" + i));
        }
        Label("RateUsText", popup.Panel.transform, "RATE_US");
        Blank.Finish(popup.gameObject);
    }

    private static void BuildCrossPromo()
    {
        Pelnerix.CrossPromo.SplashScreen promo = Blank.Create<Pelnerix.CrossPromo.SplashScreen>("CrossPromo");
        promo.gameObject.AddComponent<Canvas>().enabled = false;
        promo.SplashImage = Blank.Path(promo.transform, "SplashImage").AddComponent<RawImage>();
        Blank.Finish(promo.gameObject);
    }

    private static void BuildPermissionTest()
    {
        PermissionGranterAndNotificationTest screen = Blank.Create<PermissionGranterAndNotificationTest>("PermissionTest");
        screen.StatusText = Blank.Path(screen.transform, "StatusText").AddComponent<Text>();
        Blank.Finish(screen.gameObject);
        // The pump that runs a push's bookkeeping on the main thread, as the boot scene holds one.
        Blank.Finish(Blank.Create<MainThread>("MainThread").gameObject);
    }

    // The capture tool aimed at a particle system: Space plays a 2-second one-shot effect to measure its life,
    // then writes 4 frames.
    private static void BuildParticleCapture()
    {
        ParticleCapture capture = Blank.Create<ParticleCapture>("ParticleCapture");
        capture.m_resolutionX = 64;
        capture.m_resolutionY = 64;
        ParticleSystem sparks = Blank.Path(capture.transform, "Sparks").AddComponent<ParticleSystem>();
        sparks.looping = false;
        sparks.duration = 1f;
        sparks.startLifetime = 1f;
        foreach ((string field, object value) in new (string, object)[] { ("m_particleSystem", sparks), ("m_framerate", 30), ("m_framecount", 4), ("m_maxImagesCount", 100), ("sequenceName", "Sparks") })
        {
            typeof(ParticleCapture).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(capture, value);
        }
        Blank.Finish(capture.gameObject);
    }
}
