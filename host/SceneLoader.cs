// The scene "SS-Main" built in code for the stand-in engine: only the objects, names, tags, components and
// inspector fields that the game's scripts look up. No behaviour of its own; the scripts come from src/.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class SceneLoader
{
	public const string SceneName = "SS-Main";
	static readonly Type Txt = typeof(Text), Img = typeof(Image), BA = typeof(ButtonAnimator), BA2 = typeof(ButtonAnimator2), Box = typeof(BoxCollider), MR = typeof(MeshRenderer);

	/// <summary>The folder shipped beside the exe that stands for the online server (settings file, connection check).</summary>
	public static string OnlineFolder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "online"); } }
	public static string OnlineUrl(string file) { return new Uri(Path.Combine(OnlineFolder, file)).AbsoluteUri; }

	public static void Register() { StandIn.RegisterScene(SceneName, Build); }

	static GameObject Obj(Transform parent, string name, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		foreach (Type c in comps) g.AddComponent(c);
		return g;
	}
	static GameObject Tag(string tag, GameObject g) { g.tag = tag; return g; }
	// Finds or makes each object along the path under root, and adds the components to the last one.
	static GameObject At(GameObject root, string path, params Type[] comps)
	{
		Transform t = root.transform;
		foreach (string part in path.Split('/')) t = t.Find(part) ?? Obj(t, part).transform;
		foreach (Type c in comps) if (!t.gameObject.GetComponent(c)) t.gameObject.AddComponent(c);
		return t.gameObject;
	}
	static void Ats(GameObject root, Type[] comps, params string[] paths) { foreach (string p in paths) At(root, p, comps); }
	static Type[] Of(params Type[] comps) { return comps; }
	// The selection list of a screen's SelectedButtonHighlighter (inspector data), neighbours left to right.
	static void Buttons(GameObject screen, params string[] paths)
	{
		GameObject[] gos = paths.Select(p => At(screen, p, BA)).ToArray();
		screen.GetComponent<SelectedButtonHighlighter>().buttonsSelectionInfo = gos.Select((g, i) => new ButtonSelectionInfo {
			buttonsGO = g, left = i > 0 ? gos[i - 1] : null, right = i + 1 < gos.Length ? gos[i + 1] : null }).ToArray();
	}
	static GameObject Scr(GameController gc, string name, params Type[] comps) { return Obj(gc.transform, name, comps); }

	public static void Build()
	{
		// The Persistant object (kept across loads by Persist; a second copy destroys itself in Awake).
		GameObject persistant = Tag("Persistant", Obj(null, "Persistant", typeof(Persist), typeof(DORBENOInput), typeof(ScoreManager), typeof(BillingManager),
			typeof(UnityIAPManager), typeof(AdsManager), typeof(GTAdMobBanner), typeof(GTOnlineServicesManager)));
		persistant.GetComponent<Persist>().internetCheckURL = OnlineUrl("connection-check.txt");
		Obj(persistant.transform, "QualityController", typeof(QualityController2)).GetComponent<QualityController2>().materialChanges = new QualityController2.MaterialChanger[0];
		Obj(persistant.transform, "Settings", typeof(SettingsOnline)).GetComponent<SettingsOnline>().url = OnlineUrl("online-settings.txt");

		// Cameras.
		GameObject cam = Tag("MainCamera", Obj(null, "Main Camera", typeof(Camera), typeof(CameraFollow), typeof(TiltShift), typeof(CameraShake)));
		GameObject music = Obj(cam.transform, "MusicManager", typeof(AudioSource), typeof(MusicManager));
		GameObject guiCam = Tag("GUICamera", Obj(null, "GUICamera", typeof(Camera), typeof(GUICameraShake)));

		// GameController and its screens.
		GameObject gcGO = Tag("GameController", Obj(null, "GameController", typeof(GameController), typeof(AndroidNativeSocialShare)));
		GameController gc = gcGO.GetComponent<GameController>();
		AudioSource[] sources = Enumerable.Range(0, 4).Select(i => gcGO.AddComponent<AudioSource>()).ToArray();
		gc.audioSource1 = sources[0]; gc.audioSource2 = sources[1]; gc.audioSource3 = sources[2]; gc.audioSource4 = sources[3];
		gc.musicAudioSource = music.GetComponent<AudioSource>();

		GameObject titles = Scr(gc, "Canvas-titlesGarmeVia", typeof(titlesControler));
		Ats(titles, Of(Txt, BA), "InfoMessageText1", "InfoMessageText2", "InfoMessageText3", "InfoMessageText4");
		Ats(titles, Of(BA), "GarmeViaLogo", "Panel", "UnityLogo");
		At(Scr(gc, "Canvas-Title"), "GameName", Txt, typeof(LocalisedName));
		gc.debugInfoGUI = Scr(gc, "Canvas-DebugInfo");
		DebugInfo debugInfo = gc.debugInfoGUI.AddComponent<DebugInfo>(); debugInfo.FPS = At(gc.debugInfoGUI, "FPS", Txt).GetComponent<Text>(); debugInfo.resolution = At(gc.debugInfoGUI, "Resolution", Txt).GetComponent<Text>();

		GameObject info = gc.playerInfoMenuGUI = Scr(gc, "Canvas-PlayerInfo", typeof(MenusPlayerInfo));
		ButtonAnimator2 dotsPulse = At(info, "InfoDotsCollected", BA2).GetComponent<ButtonAnimator2>(); dotsPulse.scaleTime = 0f; dotsPulse.scaleStartVector = dotsPulse.scaleEndVector = Vector3.one;	// pulsed by each dot counted
		Ats(info, Of(Txt), "InfoDotsCollected/DotsText", "InfoDotsCollected/DotsTextFinishedLevelToAdd", "InfoPlayer/InfoMessageText-Player");
		At(info, "DotImage"); At(info, "InfoPlayer/UserImage", Img);
		Ats(info, Of(Img, BA, BA2), "Extras/SlowSnakeExtra", "Extras/LoseTailExtra", "Extras/DotPullingExtra", "Extras/SpeedBoosterExtra");

		GameObject root = gc.inGameGUIRoot = Scr(gc, "Canvas-InGameRoot");
		foreach (string p in new[] { "InfoMessageHighScore", "InfoNewPlatformMessage", "InfoMessageSpeedUp", "StartTimer" }) { At(root, p + "/TimerText", typeof(RectTransform), Txt); At(root, p, typeof(AudioSource), typeof(TextAnimator)); }
		GameObject inGame = Scr(gc, "Canvas-InGame", typeof(SelectedButtonHighlighter));
		At(inGame, "PauseButton", typeof(RectTransform));
		Ats(inGame, Of(Img, BA, BA2), "SlowSnake", "LoseTail", "DotPulling", "SpeedBooster", "JetPack");
		Buttons(inGame, "PauseButton", "SlowSnake", "LoseTail", "DotPulling", "SpeedBooster");
		Ats(inGame, Of(MR), "ScoreNumber/pb-Digit1", "ScoreNumber/pb-Digit2"); At(inGame, "ScoreNumber", typeof(NumberDisplay));

		GameObject announcer = gc.messageAnnouncerGUI = Scr(gc, "Canvas-MessageAnnouncer");
		At(announcer, "MessageAnnouncerButton/string", Txt); At(announcer, "MessageAnnouncerButton", typeof(MessageAnnouncer));
		Ats(announcer, Of(Img), "MessageAnnouncerButton/ImageAch", "MessageAnnouncerButton/ImageInfo");

		foreach (bool portrait in new[] { false, true })
		{
			GameObject menu = Scr(gc, portrait ? "Canvas-MainMenu-P" : "Canvas-MainMenu", typeof(ScrollListView), typeof(SelectedButtonHighlighter), typeof(SetupMainMenuListAndButtons));
			if (portrait) gc.mainMenuGUIP = menu; else gc.mainMenuGUI = menu;
			GameObject item = At(menu, "ScrollViewItems/ScrollViewBaseItem", BA);
			At(item, "MapIcon", Img); At(item, "ActionIcon"); Ats(item, Of(Txt), "Title", "Locked/DotsValue", "score-LastTitle", "score-Last", "score-HighTitle", "score-High");
			Ats(menu, Of(), "NextButton", "PreviousButton"); At(menu, "Shop/Image", Img);
			Buttons(menu, "ScrollViewItems/ScrollViewBaseItem", "Leaderboards", "Achievements", "Shop", "Share", "Settings", "InfoButton", "Watch-Video-Ad");
			ButtonSelectionInfo[] sel = menu.GetComponent<SelectedButtonHighlighter>().buttonsSelectionInfo; sel[0].down = sel[0].right; sel[0].right = null; sel[1].up = sel[0].buttonsGO;	// left/right on the level list scroll it; down goes to the buttons
			At(menu, "InfoMessage/InfoMessageText", Txt); At(menu, "KickStarterPanel/KickstarterButton"); At(menu, "KickStarterPanel").SetActive(false);	// shown by the settings file's Kicks line
			GameObject paused = Scr(gc, portrait ? "Canvas-Paused-P" : "Canvas-Paused", typeof(SelectedButtonHighlighter), typeof(SetupPauseMenuButtons));
			if (portrait) gc.pausedGUIP = paused; else gc.pausedGUI = paused;
			Buttons(paused, "ResumeButton", "QuitButton", "Settings", "Shop", "Leaderboards", "Share", "InfoButton");
		}

		GameObject settings = gc.settingsGUI = Scr(gc, "Canvas-Settings", typeof(SelectedButtonHighlighter), typeof(SetupSettingsScreen));
		foreach (string s in new[] { "MusicSlider", "SoundEffectsSlider" }) { At(settings, s + "/SliderKnob"); At(settings, s + "/label", Txt); At(settings, s, MR, typeof(SliderController)); }
		Ats(settings, Of(Txt), "Language/label", "Language/labelTitle");
		Buttons(settings, "BackButton", "MusicSlider", "SoundEffectsSlider", "Language");
		foreach (ButtonSelectionInfo b in settings.GetComponent<SelectedButtonHighlighter>().buttonsSelectionInfo) { b.up = b.left; b.down = b.right; b.left = b.right = null; }	// stacked: up and down move between them
		At(settings, "ControlsSlider", typeof(Slider), typeof(SetControlsSlider)).GetComponent<Slider>().onValueChanged.AddListener(gc.InputControlsPosition);	// the input controls mode

		gc.othersGUI = Scr(gc, "Canvas-Others", typeof(CanvasScaler));
		GameObject confirm = gc.confirmActionGUI = Scr(gc, "Canvas-ConfirmAction", typeof(SelectedButtonHighlighter));
		Ats(confirm, Of(Txt), "InfoMessageText", "YES/label", "NO/label"); Buttons(confirm, "YES", "NO");
		GameObject ok = gc.confirmOKGUI = Scr(gc, "Canvas-ConfirmOK", typeof(SelectedButtonHighlighter));
		At(ok, "InfoMessageText", Txt); Buttons(ok, "YES");

		GameObject finished = gc.finishedLevelGUI = Scr(gc, "Canvas-FinishedLevel", typeof(FinishedLevelLayout), typeof(SelectedButtonHighlighter));
		Ats(finished, Of(Txt), "Share/Text", "RateTheApp/Text", "Watch-Video-Ad/Text", "score", "title");
		At(finished, "LevelPlayed/Image", Img);
		Ats(finished, Of(), "Stars", "Watch-Video-Ad/Image", "Watch-Video-Ad/ImagePower4a", "Watch-Video-Ad/ImagePower4b", "Watch-Video-Ad/ImagePower4c",
			"Watch-Video-Ad/ImagePower4d", "Watch-Video-Ad/ImagePower3a", "Watch-Video-Ad/ImagePower3b", "Watch-Video-Ad/ImagePower3c", "Watch-Video-Ad/WatchMeSign");
		At(finished, "Watch-Video-Ad", typeof(WatchAdvertAnimation));	// slides its "watch me" sign in and out
		Buttons(finished, "Watch-Video-Ad", "Continue", "Share", "Share-Wide", "Facebook", "RateTheApp");

		GameObject offer = gc.specialOfferGUI = Scr(gc, "Canvas-SpecialOffer", typeof(SpecialOfferScreenSetup), typeof(SelectedButtonHighlighter));
		Ats(offer, Of(Txt), "SpecialOffer/OfferTitle", "SpecialOffer/ItemNameTitle", "SpecialOffer/Description", "SpecialOffer/Price");
		Buttons(offer, "SpecialOffer", "Continue");

		GameObject shop = gc.shopGUI = Scr(gc, "Canvas-Shop", typeof(ScrollListView), typeof(SelectedButtonHighlighter), typeof(SetupShopAndItems));
		GameObject shopItem = At(shop, "ScrollViewItems/ScrollViewBaseItem", BA);
		At(shopItem, "ItemIcon", Img); Ats(shopItem, Of(), "ActionIcon", "Icon", "Buy"); Ats(shopItem, Of(Txt), "Title", "Price", "Description", "OwnedText", "Unavailable/button-label");
		Ats(shop, Of(), "NextButton", "PreviousButton"); At(shop, "RestorePurchasesButton/Image", Img);
		Buttons(shop, "ScrollViewItems/ScrollViewBaseItem", "BackButton", "RestorePurchasesButton");

		GameObject lead = gc.leadAchieveGUI = Scr(gc, "Canvas-LeaderboardsAchievements", typeof(LeaderbordsAchiementsView), typeof(SelectedButtonHighlighter));
		Ats(lead, Of(Txt), "UserName", "InfoText", "BottomInfoMessageText"); Ats(lead, Of(Img), "UserImage", "Buttons/AutoSignIn/Image");
		Buttons(lead, "Buttons/SignIn", "Buttons/SignOut", "Buttons/Leaderboards", "Buttons/Achievements", "Buttons/AutoSignIn", "BackButton");

		GameObject kid = Scr(gc, "Canvas-KidTest", typeof(KidTestController), typeof(SelectedButtonHighlighter));
		Ats(kid, Of(Txt), "TitleText", "QuestionText", "InfoMessageText");
		Buttons(kid, Enumerable.Range(1, 12).Select(n => "NumberButtons/" + n).ToArray());

		Scr(gc, "Canvas-Info-tvOS");
		GameObject infoScreen = Scr(gc, "Canvas-Info", typeof(InfoGUISetup), typeof(SelectedButtonHighlighter));
		Ats(infoScreen, Of(Txt), "RateTheApp/label", "Facebook/label", "YouTube/label2", "ElneliaWebpage/InfoMessageText", "MusicWebpage/InfoMessageText");
		Buttons(infoScreen, "BackButton", "RateTheApp", "Facebook", "YouTube", "Buttons/Fish");
		GameObject fish = At(infoScreen, "Fish", typeof(AudioSource), Box, typeof(Fish)); fish.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/fishHit"); fish.SetActive(false);	// shown by the fish button
		At(infoScreen, "Credits/Text", typeof(RectTransform), Txt); At(infoScreen, "Credits", typeof(RectTransform), Img, typeof(ScrollRect), typeof(autoscroll));

		Scr(gc, "Canvas-Tutorial-tvOS-Remote");
		GameObject tutorial = Scr(gc, "Canvas-Tutorial-iOS-Touch", typeof(SelectedButtonHighlighter));
		Ats(tutorial, Of(Txt), "label-Message1", "label-Message2", "label-Message3", "label-Message4", "OKButton/label"); At(tutorial, "pb-Finger", MR, Img);
		string[] arrows = { "Arrow-down", "Arrow-up", "Arrow-left", "Arrow-right", "Arrow-topLeft", "Arrow-bottomRight" }; int[] x = { 0, 0, -1, 1, -1, 1 }, y = { -1, 1, 0, 0, 1, -1 };
		for (int i = 0; i < arrows.Length; i++) At(tutorial, arrows[i]).transform.localPosition = new Vector3(x[i], y[i], 0f) * 100f;	// round the middle: the finger slides between them
		At(tutorial, "Controller");
		Buttons(tutorial, "OKButton");
		GameObject transition = Scr(gc, "Canvas-Transition", typeof(TransitionSquares));
		transition.GetComponent<TransitionSquares>().tilePrefab = At(transition, "Tile", MR, typeof(TileCover));

		// Levels: GO names from ScoreManager.GetLevelGOName, each with its LevelController.
		GameObject levels = Tag("Levels", Obj(null, "Levels"));
		foreach (string name in new[] { "01-TheSquare", "02-Stepping Stones", "03-Happy Chappy", "04-Arrow Jump" }) Level(levels, name, 7);
		SteppingStones(levels.transform.Find("02-Stepping Stones").gameObject);
		GameObject finish = At(levels, "02-Stepping Stones/PlayArea2/Finish", typeof(FinishedLevelArea));	// the finish past the stones: its pad lights the spotlight, its gate ends the level
		finish.GetComponent<FinishedLevelArea>().activationAreaGO = At(finish, "Pad", typeof(ActivationArea), MR, Box); At(finish, "Spotlight").SetActive(false);
		FinshBoard gate = At(finish, "Gate", typeof(FinshBoard), typeof(AudioSource), Box).GetComponent<FinshBoard>(); gate.hitObjectsSound = Resources.Load<AudioClip>("Audio/blockHitBlock"); gate.transform.localPosition = new Vector3(12f, 0.5f, 0f);
		At(levels, "01-TheSquare/ShopPill", typeof(ShopPill), Box).transform.localPosition = new Vector3(-5f, 0.45f, -5f);	// opens the in-game shop
		GameObject tut = Level(levels, "Level_Tutorial_tvOS_iOS", 3);
		At(tut, "Tutorial_tvOS"); At(tut, "Tutorial_iOS", typeof(TutorialiOS));
		// The path that the snake is steered round, on the corners where the finger animation turns it: each waypoint, off until the path heads for it, shows a finger hint as the snake nears it.
		GameObject path = At(tut, "Tutorial_iOS/SnakePath", typeof(TutorialAnimator)), finger = At(path, "Finger"); finger.SetActive(false);
		path.GetComponent<TutorialAnimator>().snakeHeadingPositions = new[] { new Vector3(0f, 0.45f, 0f), new Vector3(0f, 0.45f, 4f), new Vector3(4f, 0.45f, 4f), new Vector3(4f, 0.45f, 0f) }.Select(p => {
			TriggerAFingerMonitor hint = Obj(path.transform, "Waypoint", MR, typeof(TriggerAFingerMonitor)).GetComponent<TriggerAFingerMonitor>();
			hint.fingerGO = finger; hint.fingerPositionText = At(hint.gameObject, "FingerPosition", Txt).GetComponent<Text>(); hint.transform.localPosition = p; hint.gameObject.SetActive(false);
			return hint.gameObject; }).ToArray();

		// Item templates, copied by the scripts (pools and instances).
		GameObject items = Tag("ItemEdits", Obj(null, "ItemEdits"));
		Tag("SnakeBody", At(items, "SnakeBodyOrb", typeof(SnakeBody), Box)); At(items, "MapItems/JumpUpArrow", typeof(JumpUpArrow), Box); At(items, "PlusOne", typeof(PlusOne)); At(items, "TouchMark", typeof(TouchMark));
		At(items, "GrowPillOrb", typeof(PillGrow), Box);

		// The snake head prefab: an asset, so it is kept under an inactive holder and never wakes itself.
		GameObject prefabs = Obj(null, "Prefabs");
		prefabs.SetActive(false);
		GameObject head = Tag("Player", Obj(prefabs.transform, "SnakeHead", typeof(Rigidbody), Box, typeof(AudioSource), typeof(TrailRenderer), typeof(SnakeHead), typeof(SnakeHealth)));
		At(head, "Heads/SnakeHeadTop", Box); At(head, "SnakeHeadDotCollectorArea", Box);
		gc.SnakeHeadPrefab = head;
		gc.snakeHead = head.GetComponent<SnakeHead>();
	}

	// Stepping Stones, as made in the editor: its first area rises at the start and drops when the door closes behind the snake (the
	// door's close pad is past it); three dots there open the door, whose lock counts them down, and wake the two stones behind it. The
	// first area also holds a moving wall, a border, the power pick-ups (the jet-pack ones and the speed box come back 2 s after they are taken), a
	// teleport onto the stones and a jump arrow. Also: a pad that holds the door open, bumpers on the moving wall, a sliding wall, a trigger box
	// that shows a bridge (the box comes back after 2 s); the stones are floor (hidden while asleep), one with a wall on it.
	static void SteppingStones(GameObject level)
	{
		GameObject first = At(level, "PlayArea", typeof(ShowAndHidePlayArea)), behind = At(level, "PlayArea2", typeof(ShowAndHidePlayArea)), marker = At(behind, "PillAreaMarker");
		first.GetComponent<ShowAndHidePlayArea>().startAwake = true;
		ShowAndHidePlayArea stones = behind.GetComponent<ShowAndHidePlayArea>();
		stones.startAsleep = true;
		stones.playArea = new[] { At(behind, "Stone1"), At(behind, "Stone2") };
		stones.playArea[0].transform.localPosition = new Vector3(10f, 0f, -2f); stones.playArea[1].transform.localPosition = new Vector3(10f, 0f, 2f);
		foreach (GameObject stone in stones.playArea) { stone.AddComponent<Floor>(); stone.AddComponent<BoxCollider>(); stone.SetActive(false); }	// floor pieces, hidden while their area sleeps
		At(behind, "Stone2/Wall", typeof(WallHitter), Box);	// a wall standing on a stone
		marker.transform.localPosition = new Vector3(10f, 0f, 0f); marker.transform.localScale = new Vector3(1f, 1f, 5f);
		DoorsControl door = At(level, "Door", typeof(DoorsControl)).GetComponent<DoorsControl>();
		door.transform.localPosition = new Vector3(7f, 0f, 0f);
		Transform east = first.GetComponentsInChildren<Wall>().Single(w => w.transform.localPosition.x == 7f).transform;	// the east wall, in two with a gap where the door stands
		east.localScale = new Vector3(1f, 1f, 7f); east.localPosition = new Vector3(7f, 0f, 4f); UnityEngine.Object.Instantiate(east, first.transform).localPosition = new Vector3(7f, 0f, -4f);
		Ats(door.gameObject, Of(typeof(DoorHitter), Box), "Door-Left-TOP", "Door-Right-TOP");
		Ats(door.gameObject, Of(MR), "DoorLock/pb-Digit1", "DoorLock/pb-Digit2"); At(door.gameObject, "DoorLock", typeof(NumberDisplay));
		door.doorClosePadGO = new[] { At(door.gameObject, "ClosePad", typeof(ActivationArea), MR, Box) };
		door.doorClosePadGO[0].transform.localPosition = new Vector3(2f, 0f, 0f);
		At(door.gameObject, "OpenPad", typeof(DoorPadControl), Box).transform.localPosition = new Vector3(-2f, 0f, 3f);	// holds the door open while the head is on it
		door.playAreaToRemoveOnClose = first;
		door.SlidingSpeed = door.RotatingSpeed = 1f;
		PillArea dots = level.GetComponent<LevelController>().pillAreas[0];
		dots.doorGOToActivate = door.gameObject; dots.playAreaGOToActivate = behind; dots.activatedCount = 3;
		level.GetComponent<LevelController>().pillAreas = new[] { dots, new PillArea { LevelAreaGO = behind, PillAreaMarker = marker, activatedCount = 0 } };
		Mover wall = At(first, "MovingWall", typeof(Mover), typeof(MovingPathWall), Box).GetComponent<Mover>();
		wall.transform.localPosition = new Vector3(-4f, 0.5f, 4f); wall.move = new Vector3(0f, 0f, -2f); wall.SlidingSpeed = 0.5f;
		wall.doorOpenClip = wall.doorCloseClip = Resources.Load<AudioClip>("Audio/blockSlide");
		wall.tag = "MovingWall";	// moving walls turn back off each other's bumpers
		At(wall.gameObject, "Bumper1", typeof(MovingPathWallBumper), Box).GetComponent<MovingPathWallBumper>().isFront = true;	// the end that leads as the wall slides back
		At(wall.gameObject, "Bumper2", typeof(MovingPathWallBumper), Box);	// the end that leads as it slides out
		Tag("MovingWall", At(first, "SlidingWall", typeof(MovingWall), Box)).transform.localPosition = new Vector3(2f, 0.5f, -6f);	// slides on along z while the game runs
		At(first, "Border", typeof(boarderCollision), Box).transform.localPosition = new Vector3(0f, 0f, -8f);
		Type[] pickUps = { typeof(SlowDownPill), typeof(ShortenTailPill), typeof(DotCollectPill), typeof(JetPackPill), typeof(SpeedUpBox), typeof(DotCollectBox), typeof(JetPackBox) };
		for (int i = 0; i < pickUps.Length; i++) At(first, pickUps[i].Name, pickUps[i], Box).transform.localPosition = new Vector3(-5f, 0.5f, 2 * i - 6);
		first.transform.Find("JetPackPill").GetComponent<JetPackPill>().regenerateTime = first.transform.Find("JetPackBox").GetComponent<JetPackBox>().regenerateTime = first.transform.Find("SpeedUpBox").GetComponent<SpeedUpBox>().regenerateTime = 2f;
		TeleportFinish teleport = At(first, "Teleport", typeof(TeleportFinish), Box).GetComponent<TeleportFinish>();
		teleport.transform.localPosition = new Vector3(4f, 0.5f, -4f);
		teleport.teleportDestinationObject = At(behind, "TeleportEnd"); teleport.teleportDestinationObject.transform.localPosition = new Vector3(10f, 0.45f, 0f);
		At(first, "JumpArrows/JumpArrowMarker").transform.localPosition = new Vector3(4f, 0.5f, 4f); At(first, "JumpArrows", typeof(MarkerItemsController));
		TriggerBoxPill box = At(first, "TriggerBoxPill", typeof(TriggerBoxPill), Box).GetComponent<TriggerBoxPill>(); box.transform.localPosition = new Vector3(5f, 0.5f, -2f); box.regenerateTime = 2f;
		box.triggerObjects = new[] { At(first, "Bridge", Box) };	// what the box shows when it is taken
	}

	// A square level: a play area with the dot area marker in the middle and walls around it (h from the centre), and the spawn point.
	static GameObject Level(GameObject levels, string name, int h)
	{
		GameObject level = At(levels, name, typeof(LevelController));
		GameObject area = At(level, "PlayArea");
		GameObject marker = At(area, "PillAreaMarker");
		marker.transform.localScale = new Vector3(2 * h - 3, 1f, 2 * h - 3);
		level.GetComponent<LevelController>().pillAreas = new[] { new PillArea { LevelAreaGO = area, PillAreaMarker = marker } };
		At(level, "SpawnPoints/SpawnPointOnePlayer").transform.position = new Vector3(0f, 0.45f, 0f);
		foreach (Vector3 side in new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) })
		{
			GameObject wall = Obj(area.transform, "Wall", typeof(Wall), Box);
			wall.transform.localPosition = side * h;
			wall.transform.localScale = side.x != 0 ? new Vector3(1f, 1f, 2 * h + 1) : new Vector3(2 * h + 1, 1f, 1f);
		}
		return level;
	}
}
