using UnityEngine;

/// <summary>
/// The menu scenes: splash, main menu, the connection screen and lobby (the Server object), the
/// scenes the match passes through (EmptyScene, LevelLoader, PostGameLobby) and the info screens.
/// </summary>
public static partial class Scenes
{
	static void RegisterMenus ()
	{
		Host.RegisterScene("Splash", SplashScene);
		Host.RegisterScene("MainMenu", MainMenuScene);
		Host.RegisterScene("UDPServer", ServerScene);
		Host.RegisterScene("EmptyScene", delegate {});
		Host.RegisterScene("LevelLoader", delegate { Add<LoadLevel>(Make("LevelLoader")); });
		Host.RegisterScene("PostGameLobby", delegate {});
		Host.RegisterScene("Instructions", InstructionsScene);
		Host.RegisterScene("Options", delegate { InfoScreen("options"); });
		Host.RegisterScene("Credits", delegate { InfoScreen("credits"); });
	}

	static void SplashScene ()
	{
		GameObject logo = Make("Logo");
		MenuPicture(logo, "logo").color = new Color(0.5f, 0.5f, 0.5f, 0f);
		FadeInFadeOut fade = Add<FadeInFadeOut>(logo);
		fade.delayTime = 0.5f;
		fade.fadeInTime = 1.5f;
		fade.waitTime = 2f;
		fade.fadeOutTime = 1.5f;
		fade.levelToLoad = "MainMenu";
	}

	static void MainMenuScene ()
	{
		GameObject menu = Make("MainMenu", "MainMenu");
		Add<AudioSource>(menu);
		MainMenu script = Add<MainMenu>(menu);
		script.buttonRollover = new AudioClip { name = "buttonRollover" };
		script.buttonPress = new AudioClip { name = "buttonPress" };
	}

	// The Server object: connection screen, lobby, level choice and match start. It keeps itself
	// across loads (NetworkLevelLoad.Awake), which also moves on to EmptyScene at once.
	static void ServerScene ()
	{
		GameObject server = Make("Server", "Server");
		Add<NetworkView>(server);
		MenuPicture(server, "lobbyBackground");
		Add<StartGameData>(server);
		LobbyScript lobby = Add<LobbyScript>(server);
		lobby.enabled = false;	// UDPConnectionGUI turns it on once connected
		lobby.originalWidth = 1440;
		lobby.originalHeight = 900;
		lobby.iconSize = 80;
		lobby.countdownTime = 5;
		lobby.classNames = new string[] { "Fire", "Water", "Nature" };
		lobby.classContent = new GUIContent[3];
		for (int i = 0; i < 3; i++)
			lobby.classContent[i] = new GUIContent(new Texture { name = lobby.classNames[i] + "Class" }, lobby.classNames[i] + " mage");
		lobby.spellContent = new GUIContent[18];
		for (int i = 0; i < 18; i++)
			lobby.spellContent[i] = new GUIContent(SpellPrefabs.iconLists[i], SpellPrefabs.spellLists[i].GetComponent<_SpellManager>().spellDescription);
		lobby.spellBackground = new Texture[] { new Texture { name = "offensiveBackground" }, new Texture { name = "defensiveBackground" }, new Texture { name = "utilityBackground" } };
		lobby.offensiveDescription = "Offensive spell";
		lobby.defensiveDescription = "Defensive spell";
		lobby.utilityDescription = "Utility spell";
		lobby.readyTexture = new Texture { name = "ready" };
		lobby.descriptionBackground = new Texture { name = "descriptionBackground" };
		lobby.spellDescriptionTextStyle = new GUIStyle { font = new Font { name = "descriptionFont" } };
		lobby.botNames = new string[] { "Ash", "Brook", "Cinder", "Dew", "Ember", "Fern", "Gale", "Hazel", "Ivy", "Moss" };
		LevelSelect levels = Add<LevelSelect>(server);
		levels.enabled = false;	// the host's UDPConnectionGUI turns it on
		levels.comboBoxList = new GUIContent[Levels.Length];
		for (int i = 0; i < Levels.Length; i++)
			levels.comboBoxList[i] = new GUIContent(Levels[i]);
		NetworkLevelLoad load = Add<NetworkLevelLoad>(server);
		load.startDelay = 5;
		load.originalWidth = 1440;	// the lobby's layout: Start Game takes the Ready button's place
		load.originalHeight = 900;
		Add<UDPConnectionGUI>(server);
	}

	static void InstructionsScene ()
	{
		Add<InstructionsBackButton>(MenuPicture(Make("Instructions"), "instructions").gameObject);
		GameObject demo = Make("DemoSprite");
		Add<SimpleInstructions>(demo);
		MenuPicture(demo, "demoSprite");
	}

	static void InfoScreen (string page)
	{
		Add<BackButton>(MenuPicture(Make(page), page).gameObject);
	}

	// a full-screen picture (art is a named blank placeholder)
	static GUITexture MenuPicture (GameObject go, string texture)
	{
		GUITexture picture = Add<GUITexture>(go);
		picture.texture = new Texture { name = texture };
		return picture;
	}
}
