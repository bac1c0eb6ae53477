using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Remote config. The config server stand-in has no in-process entry, so these tests run the
// game with no server (its download refused on a closed local port, or taken by a local port that never
// answers) and with its cached files; an AB-test user's alternative config comes from a file:// address,
// which the game's WWW and WebClient read.
public class ConfigTests : GameTest
{
	// The names the game caches its config under.
	internal static readonly string CacheName = ConfigFileName("JSON_NAME");
	static readonly string AltCacheName = ConfigFileName("JSON_ALT_NAME");

	static string ConfigFileName(string constant)
	{
		return (string)typeof(ConfigManager).GetField(constant, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
	}

	internal static string Config(int version, int maxSpeed, string extraSections = "", string appConfig = "")
	{
		return "{ \"json_version\": \"" + version + "\", \"android\": { " + extraSections + "\"app_config\": { " + appConfig +
			"\"forrest_initial_speed\": \"16\", \"forrest_max_speed\": \"" + maxSpeed + "\", \"max_acceleration_distance\": \"150\" } } }";
	}

	internal static void CacheConfig(string dataPath, string json)
	{
		File.WriteAllText(Path.Combine(dataPath, CacheName), json);
	}

	static LevelManager RunLevel()
	{
		return GameObject.Find("Main Camera").GetComponent<LevelManager>();
	}

	[Fact]
	public void CachedConfigDrivesTheGameWhenTheServerIsDown()
	{
		string cached = Config(3, 27);
		CacheConfig(dataPath, cached);

		Boot();

		Assert.Equal(Scenes.GamePlay, Application.loadedLevel);
		Assert.Equal(27f, RunLevel().forrestMaxSpeed);
		Assert.Equal(150f, RunLevel().maxAccelerationTime);
		Assert.Equal(cached, File.ReadAllText(Path.Combine(dataPath, CacheName)));
	}

	// The game's downloads go through a port that takes the request and never answers: the start gives it
	// the game's 5 s, then goes on with the cached config.
	[Fact]
	public void ConfigServerThatNeverAnswersLeavesTheStartToTheCachedConfigAfterFiveSeconds()
	{
		CacheConfig(dataPath, Config(3, 27));
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port);
		try
		{
			EngineHost.LoadScene(Scenes.Splash);
			Frames(Seconds(4.9f));
			Assert.Equal(Scenes.Splash, Application.loadedLevel);
			Frames(Seconds(0.2f));
		}
		finally { HttpClient.DefaultProxy = proxy; silent.Stop(); }

		Assert.Equal(Scenes.GamePlay, Application.loadedLevel);
		Assert.Equal(27f, RunLevel().forrestMaxSpeed);
	}

	[Fact]
	public void WithNoServerAndNoCacheTheGameStartsOnItsOwnDefaults()
	{
		Boot();

		Assert.Equal(Scenes.GamePlay, Application.loadedLevel);
		Assert.Null(ConfigManager.GetInstance().GameConfig);
		Assert.Equal(24f, RunLevel().forrestMaxSpeed); // LevelManager's own default
		Assert.False(File.Exists(Path.Combine(dataPath, CacheName)));
	}

	// A user put in group B of an AB test loads the alternative config named in its preferences.
	string AltUserWith(string cachedAlt, string remoteAlt)
	{
		string remote = Path.Combine(dataPath, "alt_remote.json");
		File.WriteAllText(remote, remoteAlt);
		File.WriteAllText(Path.Combine(dataPath, AltCacheName), cachedAlt);
		PlayerPrefs.SetInt(ABTestManager.PREF_AB_TEST_GROUP, (int)ABTestManager.Group.B);
		PlayerPrefs.SetString(ABTestManager.PREF_AB_TEST_URL, new Uri(remote).AbsoluteUri);
		return Path.Combine(dataPath, AltCacheName);
	}

	const string AbTestOn = "\"abtest\": { \"ab_test_enabled\": true, \"ab_test_alternative_percentage\": \"1\", \"ab_test_alternative_config\": \"\" }, ";

	[Fact]
	public void NewerRemoteConfigReplacesTheCachedOne()
	{
		string remote = Config(5, 29, AbTestOn);
		string cache = AltUserWith(Config(4, 25, AbTestOn), remote);

		Boot();

		Assert.Equal(Scenes.GamePlay, Application.loadedLevel);
		Assert.Equal(29f, RunLevel().forrestMaxSpeed);
		Assert.Equal(remote, File.ReadAllText(cache));
	}

	[Fact]
	public void RemoteConfigNoNewerThanTheCacheLeavesTheCacheInUse()
	{
		string cached = Config(5, 25, AbTestOn);
		string cache = AltUserWith(cached, Config(5, 29, AbTestOn));

		Boot();

		Assert.Equal(25f, RunLevel().forrestMaxSpeed);
		Assert.Equal(cached, File.ReadAllText(cache));
	}

	// A group-B user whose alternative config has the test off goes back to the main config, parsed on top of the
	// alternative one: a promo code that both carry pays once.
	[Fact]
	public void PromoCodeInTheAlternativeAndTheMainConfigPaysOnce()
	{
		Promo.CacheConfig(dataPath);
		string main = File.ReadAllText(Path.Combine(dataPath, CacheName));
		AltUserWith(main, main);
		Environment.SetEnvironmentVariable("GAME_DEEP_LINK", "https://game.example/open?promocode=WELCOME");
		try
		{
			Boot();
		}
		finally { Environment.SetEnvironmentVariable("GAME_DEEP_LINK", null); }

		Assert.Equal(1000, Shop.Coins);
	}

	// The config names a newer build than this one (1.5.4) and turns map mode on: the map, shown at the start,
	// offers the update two seconds later (InitMap).
	string NewerBuildOnOffer(bool forced, string link)
	{
		CacheConfig(dataPath, Config(3, 27, "\"current_build\": { \"version\": \"9.9.9\", \"force_update\": " + (forced ? "true" : "false") +
			", \"update_download_link\": \"" + link + "\" }, ", "\"mode_map_activated\": true, "));
		EngineHost.LoadScene(Scenes.Splash);
		Until(() => Shown(GUIManager.GUIInterface.GUI_UPDATE_WARNING), 400);
		return link;
	}

	[Fact]
	public void ForcedUpdateDialogCannotBeClosedAndOpensTheDownloadLink()
	{
		string link = NewerBuildOnOffer(true, "http://config-host.example/update-forced");

		Assert.DoesNotContain("Close", Program.Show());
		Click("Update");
		Assert.Equal(link, Application.OpenedURL);
	}

	[Fact]
	public void OptionalUpdateDialogClosesBackToTheMap()
	{
		NewerBuildOnOffer(false, "http://config-host.example/update-optional");

		Click("Close");

		Assert.True(OnScreen(GUIManager.GUIInterface.GUI_MAP_MAIN_MENU));
		Assert.False(OnScreen(GUIManager.GUIInterface.GUI_UPDATE_WARNING));
		Assert.Null(Application.OpenedURL);
	}
}
