/*
 * Drives the game's menus through Play's Click, Type, Key and Wait calls, then checks the screen
 * on top, on-screen texts, the static Profiles, App and GameState values, and the profile XML
 * files under play.data. Each test opens its own Play in a using block, so the session is disposed
 * when the test ends. Many tests reach main_menu through ToMainMenu, or a level through ToLevel,
 * before acting. The tests cover, in turn, making a profile, the profiles screen, a corrupt
 * profile on start, options, the mode choice, exit, credits, the in-game menu, focus loss and the
 * map of a finished demo.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheFirstProfileIsMadeFromTheNameTypedAndRemembered()
	{
		// data keeps the folder of the first session, so that a second Play can be started on the
		// same files after the first has written Anna.xml.
		string data;
		using (Play play = new Play())
		{
			data = play.data;
			// After eight seconds of play the newProfile screen is on top. With no profile yet,
			// its Cancel is disabled, so the first profile cannot be skipped.
			play.Wait(8);
			Assert.Equal("newProfile", play.TopName);
			Assert.False(play.Control("m_btnCancel").enabled);
			// The field starts with the "Your name" prompt. The first typed letter replaces the
			// prompt instead of adding to it, so the text reads back as just "A".
			Assert.Equal("Your name", play.Text("m_text"));
			play.Type("A");
			Assert.Equal("A", play.Text("m_text"));
			// Spaces and "!" are dropped as they are typed: "A" followed by "n n!a" keeps only n,
			// n and a, which gives "Anna".
			play.Type("n n!a");
			Assert.Equal("Anna", play.Text("m_text"));
			play.Click("m_btnOk");
			Assert.Equal("main_menu", play.TopName);
			Assert.Equal("Anna", play.Text("m_playerName"));
			// OK makes the profile current and writes it at once, as profiles/Anna.xml under the
			// data folder.
			Assert.True(File.Exists(Path.Combine(data, "profiles", "Anna.xml")));
			// StandIn.Reset() comes before the second Play. That Play is given the same data
			// folder and goes straight to main_menu showing Anna, so the profile is read back from
			// its file on start and the name prompt is skipped.
			StandIn.Reset();
			using (Play again = new Play(data: data))
			{
				again.Wait(8);
				Assert.Equal("main_menu", again.TopName);
				Assert.Equal("Anna", again.Text("m_playerName"));
			}
		}
	}

	[Fact]
	public void LeavingTheFieldWithANameSubmitsIt()
	{
		using (Play play = new Play())
		{
			play.Wait(8);
			play.Type("Bob");
			// Return in the field submits the name just as m_btnOk does.
			play.Key(KeyCode.Return);
			Assert.Equal("main_menu", play.TopName);
			Assert.Equal("Bob", Profiles.current.name);
		}
	}

	[Fact]
	public void AnEmptyNameOrTheDisabledCancelMakesNoProfile()
	{
		using (Play play = new Play())
		{
			play.Wait(8);
			// Clicking the disabled Cancel leaves the screen as it is.
			play.Click("m_btnCancel");
			play.Type("A");
			// Backspace over the only letter leaves a truly empty field, not the prompt text.
			play.Key(KeyCode.Backspace);
			Assert.Equal(string.Empty, play.Text("m_text"));
			// Neither OK nor Return submits an empty name: newProfile stays on top and
			// Profiles.current stays null.
			play.Click("m_btnOk");
			play.Key(KeyCode.Return);
			Assert.Equal("newProfile", play.TopName);
			Assert.Null(Profiles.current);
		}
	}

	[Fact]
	public void TheProfilesScreenSelectsAddsRefusesAndDeletes()
	{
		using (Play play = new Play())
		{
			// ToMainMenu("Anna") leaves one profile, Anna, which the later steps collide with and
			// then delete.
			play.ToMainMenu("Anna");
			play.Click("m_btnProfile");
			play.Click("m_btnNew");
			// The leading space is dropped. "ANNA" is then refused against the existing "Anna", so
			// names are compared without regard to case.
			play.Type(" ANNA");
			Assert.Equal("ANNA", play.Text("m_text"));
			play.Click("m_btnOk");
			Assert.Equal("message_dialog", play.TopName);
			Assert.Equal("A player of that name already exists.", play.Text("m_text"));
			play.Click("m_btnOk");
			play.Click("m_btnNew");
			// "Tomm" followed by Backspace gives "Tom", but Cancel discards it, so there is still
			// a single profile.
			play.Type("Tomm");
			play.Key(KeyCode.Backspace);
			Assert.Equal("Tom", play.Text("m_text"));
			play.Click("m_btnCancel");
			Assert.Single(Profiles.GetProfileNames());
			// Five more profiles, P0 to P4, bring the count to the limit of six. The seventh New
			// click shows the limit message instead.
			for (int i = 0; i < 5; i++)
			{
				play.Click("m_btnNew");
				play.Type("P" + i);
				play.Click("m_btnOk");
			}
			Assert.Equal(6, Profiles.GetProfileNames().Count());
			play.Click("m_btnNew");
			Assert.Equal("There can be no more than six players.", play.Text("m_text"));
			play.Click("m_btnOk");

			string anna = Path.Combine(play.data, "profiles", "Anna.xml");
			// textZone0 is the first row, Anna. No on the delete question keeps her file; Yes
			// removes it and leaves five profiles.
			play.Click("textZone0");
			play.Click("m_btnDelete");
			play.Click("m_btnNo");
			Assert.True(File.Exists(anna));
			play.Click("m_btnDelete");
			play.Click("m_btnYes");
			Assert.False(File.Exists(anna));
			Assert.Equal(5, Profiles.GetProfileNames().Count());
			// After the deletion the second row, textZone1, holds P1. OK on it makes P1 current
			// and returns to main_menu. P4.xml shows that each added profile was written when it
			// was made.
			play.Click("textZone1");
			play.Click("m_btnOk");
			Assert.Equal("main_menu", play.TopName);
			Assert.Equal("P1", Profiles.current.name);
			Assert.True(File.Exists(Path.Combine(play.data, "profiles", "P4.xml")));
		}
	}

	[Fact]
	public void DeletingTheLastProfileClearsTheNameAndAsksForANewOne()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu("Anna");
			play.Click("m_btnProfile");
			// Delete is clicked without choosing a row, so it acts on the current and only
			// profile, Anna.
			play.Click("m_btnDelete");
			Assert.Equal("Delete this player?", play.Text("m_text"));
			play.Click("m_btnYes");
			// Removing the only profile sends the player back to newProfile with no current
			// profile.
			Assert.Equal("newProfile", play.TopName);
			Assert.False(File.Exists(Path.Combine(play.data, "profiles", "Anna.xml")));
			Assert.Null(Profiles.current);
			// main_menu still exists under the newProfile screen, and its m_playerName text has
			// been cleared instead of still showing Anna.
			MainMenuScreen menu = GameObject.Find("main_menu").GetComponent<MainMenuScreen>();
			Assert.Equal(string.Empty, menu.GetComponentsInChildren<TextMesh>().First(t => t.name == "m_playerName").text);
		}
	}

	[Fact]
	public void ACorruptProfileIsReportedBeforeANewProfileIsOffered()
	{
		// A unique folder under the system temp path keeps this run's files apart from other
		// tests. It is filled before Play starts, so the profile is present at start-up.
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "profiles"));
		// The file holds an XML start tag that is cut off, so it cannot be parsed.
		File.WriteAllText(Path.Combine(data, "profiles", "Zed.xml"), "<profile name=");
		using (Play play = new Play(data: data))
		{
			// Zed is already listed as corrupt right after Play is constructed and before any
			// Wait, so profiles are read during start-up.
			Assert.Equal(new[] { "Zed" }, Profiles.corruptProfiles);
			play.Wait(8);
			// The report comes before the name prompt. newProfile is on top only after OK and one
			// more second, because Zed was left out and no readable profile remains.
			Assert.Equal("message_dialog", play.TopName);
			Assert.Equal("\"Zed\" could not be read and was left out.", play.Text("m_text"));
			play.Click("m_btnOk");
			play.Wait(1);
			Assert.Equal("newProfile", play.TopName);
			// The corrupt list is emptied once it has been reported.
			Assert.Empty(Profiles.corruptProfiles);
		}
	}

	[Fact]
	public void OptionsApplyAtOnceToThePlayingMusicAndCancelRestoresThem()
	{
		using (Play play = new Play())
		{
			// ToMainMenu() with no name uses the profile stored as Bob.xml, as the file checks
			// below show.
			play.ToMainMenu();
			// This 0.5 is set in memory only and never saved, which the final file check relies
			// on.
			Profiles.current.options.musicVolume = 0.5f;
			play.Click("m_optionsButton");
			LinearSlider music = play.Top.GetComponentsInChildren<LinearSlider>().First(s => s.name == "m_sliderMusicVolume");
			// One press of the right arrow adds 0.1, so 0.5 becomes 0.6; the check is to four
			// decimal places because float addition is inexact. The playing track01 takes the new
			// volume at once.
			play.Click(music.rightButton);
			Assert.Equal(0.6f, Profiles.current.options.musicVolume, 4);
			AudioSource track = GameObject.Find(AudioSystem.OBJECT_NAME).GetComponent<AudioSource>();
			Assert.Equal("track01", track.clip.name);
			Assert.Equal(0.6f, track.volume, 4);
			// Dragging the slider handle 100 units to the right stops at the top value, 1.
			play.Press(music.slider);
			play.Move(100, 0);
			play.Release();
			Assert.Equal(1f, music.Value);
			// The two check boxes also apply at once: full screen turns on, and
			// App.useSystemCursor becomes true.
			play.Click("m_fullScreenCheckBox");
			Assert.True(UnityEngine.Screen.fullScreen);
			play.Click("m_customCursorCheckBox");
			Assert.True(App.useSystemCursor);

			// Escape cancels the screen. Music volume, the track's volume, full screen and cursor
			// all go back, and the music keeps playing. Bob.xml does not get musicVolume="0.5", so
			// cancelling writes nothing.
			play.Key(KeyCode.Escape);
			Assert.Equal("main_menu", play.TopName);
			Assert.Equal(0.5f, Profiles.current.options.musicVolume);
			Assert.Equal(0.5f, track.volume);
			Assert.True(track.isPlaying);
			Assert.False(UnityEngine.Screen.fullScreen);
			Assert.False(App.useSystemCursor);
			Assert.DoesNotContain("musicVolume=\"0.5\"", File.ReadAllText(Path.Combine(play.data, "profiles", "Bob.xml")));
		}
	}

	[Fact]
	public void OptionsOkSavesAndTheVolumeStaysWithinItsRange()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			play.Click("m_optionsButton");
			LinearSlider sound = play.Top.GetComponentsInChildren<LinearSlider>().First(s => s.name == "m_sliderSoundVolume");
			// Twelve presses of the left arrow push the sound volume down, and it ends at exactly
			// 0, not below.
			for (int i = 0; i < 12; i++) play.Click(sound.leftButton);
			Assert.Equal(0f, Profiles.current.options.soundVolume);
			// OK writes the options to Bob.xml, where the volume appears as soundVolume="0".
			play.Click("m_buttonOK");
			Assert.Equal("main_menu", play.TopName);
			Assert.Contains("soundVolume=\"0\"", File.ReadAllText(Path.Combine(play.data, "profiles", "Bob.xml")));
		}
	}

	[Fact]
	public void PlayAsksForTheModeOnceAndGoesOn()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			play.Click("m_playButton");
			Assert.Equal("mode_select", play.TopName);
			// Casual is the mode chosen at first, since its description is the one shown.
			Assert.Equal("Casual: play at your own pace, with no time limit.", play.Text("m_textDescription"));
			// Checking Hard unchecks Casual, so the two boxes act as a single choice, and the
			// description follows that choice.
			play.Click("m_checkBoxHard");
			CheckBox casual = (CheckBox)play.Control("m_checkBoxCasual");
			Assert.False(casual.Value);
			Assert.Equal("Hard: every level runs against the clock.", play.Text("m_textDescription"));
			// OK stores Hard as gameType 1, grants 10 hints in GameState and goes on to
			// scene_story.
			play.Click("m_buttonOK");
			Assert.Equal(1, Profiles.current.options.gameType);
			Assert.Equal(10f, GameState.Get("hints_count"));
			Assert.Equal("scene_story", play.TopName);

			// Hints are lowered to 3 to see whether choosing Hard again from the in-game options
			// grants hints once more. It does not: the count stays 3 and gameType stays 1.
			GameState.Set("hints_count", 3f);
			play.Click("m_menuButton");
			play.Click("m_btnOptions");
			play.Click("m_buttonMode");
			play.Click("m_checkBoxHard");
			play.Click("m_buttonOK");
			Assert.Equal(1, Profiles.current.options.gameType);
			Assert.Equal(3f, GameState.Get("hints_count"));
		}
	}

	[Fact]
	public void InALevelTheModeChangesOnlyOnceTheRestartIsConfirmed()
	{
		using (Play play = new Play())
		{
			// Level 1 is opened in the casual mode, gameType 0, and m_btnOk closes its help
			// dialog.
			play.ToLevel(1);
			play.Click("m_btnOk");
			play.Click("m_menuButton");
			play.Click("m_btnOptions");
			play.Click("m_buttonMode");
			play.Click("m_checkBoxHard");
			// Inside a level, picking Hard only asks for confirmation. No keeps gameType 0 and
			// returns to the options screen.
			play.Click("m_buttonOK");
			Assert.Equal("Changing the mode restarts the level. Go on?", play.Text("m_text"));
			play.Click("m_btnNo");
			Assert.Equal(0, Profiles.current.options.gameType);
			Assert.Equal("options", play.TopName);
			play.Click("m_buttonMode");
			play.Click("m_checkBoxHard");
			play.Click("m_buttonOK");
			// Yes applies Hard and restarts scene_pairs with a fresh timer just under 600 s.
			play.Click("m_btnYes");
			Assert.Equal(1, Profiles.current.options.gameType);
			Assert.Equal("scene_pairs", Scene.CurrentScene.name);
			Assert.InRange(HOGenerator.levelTimer.timeToFire, 599f, 600f);
		}
	}

	[Fact]
	public void ExitAsksFirstAndYesQuits()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			// Exit asks first. No returns to main_menu without a quit request; Yes sets
			// StandIn.quitRequested.
			play.Click("m_exitButton");
			Assert.Equal("Do you really want to quit?", play.Text("m_text"));
			play.Click("m_btnNo");
			Assert.Equal("main_menu", play.TopName);
			Assert.False(StandIn.quitRequested);
			play.Click("m_exitButton");
			play.Click("m_btnYes");
			Assert.True(StandIn.quitRequested);
		}
	}

	[Fact]
	public void TheCreditsScrollTheirTableAndReturnToTheMenu()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			play.Click("m_creditsButton");
			// One second after opening, the credits table is filled. Its scrolling area is the
			// last child of the top screen.
			play.Wait(1);
			Assert.Equal("Game", play.Text("title_game"));
			Transform area = play.Top.transform.GetChild(play.Top.transform.childCount - 1);
			float y = area.localPosition.y;
			// One more second moves the area up by 30, compared in whole numbers, so the table
			// scrolls at about 30 units a second.
			play.Wait(1);
			Assert.Equal(y + 30f, area.localPosition.y, 0);
			// Close returns to main_menu at once. Left alone for 60 s, the credits end and
			// main_menu comes back on top by itself.
			play.Click("m_btnClose");
			Assert.Equal("main_menu", play.TopName);
			play.Click("m_creditsButton");
			play.Wait(60);
			Assert.Equal("main_menu", play.TopName);
		}
	}

	[Fact]
	public void TheInGameMenuFreezesThePanelAndLeadsBackOrOut()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			play.Click("m_btnOk");
			play.Click("m_menuButton");
			Assert.Equal("ingame_menu", play.TopName);
			// Opening the in-game menu freezes IngamePanel; Escape closes the menu and unfreezes
			// it.
			Assert.True(IngamePanel.instance.frozen);
			play.Key(KeyCode.Escape);
			Assert.Equal("scene_pairs", play.TopName);
			Assert.False(IngamePanel.instance.frozen);

			play.Click("m_menuButton");
			play.Click("m_btnOptions");
			Assert.Equal("options", play.TopName);
			// OK in the options opened from the in-game menu returns to that menu, not to the
			// level.
			play.Click("m_buttonOK");
			Assert.Equal("ingame_menu", play.TopName);
			play.Click("m_btnMap");
			Assert.Equal("scene_map", play.TopName);
			// 1.2 s pass on the map before its object named "1" is clicked.
			play.Wait(1.2f);
			play.Click("1");

			// Out of the level, the panel's controls are out of reach, in the main menu and on the map.
			play.Click("m_menuButton");
			// Leaving a level for the main menu asks for confirmation first.
			play.Click("m_btnMainMenu");
			Assert.Equal("Leave the level for the main menu?", play.Text("m_text"));
			play.Click("m_btnYes");
			Assert.Equal("main_menu", play.TopName);
			Assert.Null(MouseResponder.Named("m_returnButton"));
			play.Click("m_mapButton");
			Assert.Null(MouseResponder.Named("m_returnButton"));
		}
	}

	[Fact]
	public void LosingFocusPausesTheGameUntilFocusReturns()
	{
		using (Play play = new Play())
		{
			play.ToLevel(1);
			play.Click("m_btnOk");
			// play.Frames() runs before each check, so the focus change can take effect. When
			// focus returns, the pause screen goes away and the panel unfreezes.
			StandIn.SetFocus(false);
			play.Frames();
			Assert.Equal("pause_screen", play.TopName);
			Assert.Equal("Paused", play.Text("m_text"));
			Assert.True(IngamePanel.instance.frozen);
			StandIn.SetFocus(true);
			play.Frames();
			Assert.Equal("scene_pairs", play.TopName);
			Assert.False(IngamePanel.instance.frozen);
		}
	}

	[Fact]
	public void TheMapOfAFinishedDemoIsTheDemoEndScreenThatLeadsToTheMenu()
	{
		using (Play play = new Play())
		{
			play.ToMainMenu();
			// With GAME_COMPLETE set, the map button opens demo_screen instead of the map, and
			// that screen's main-menu button leads back.
			GameState.Set("GAME_COMPLETE");
			play.Click("m_mapButton");
			Assert.Equal("demo_screen", play.TopName);
			play.Click("m_btnMainMenu");
			Assert.Equal("main_menu", play.TopName);
		}
	}
}
