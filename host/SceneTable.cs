using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scenes, as the host registers them with the engine stand-in: each scene's root component and
/// what its scene file held that the code needs and cannot learn from its own fields.
/// </summary>
public static class SceneTable
{
	/// <summary>Chapters of the puzzle levels in the scenario (scene_puzzle_&lt;chapter&gt;).</summary>
	public static readonly int[] PUZZLE_CHAPTERS = { 1 };

	public static void Register()
	{
		Add("publisher_logo", typeof(PublisherLogoScreen));
		Add("shaman_logo", typeof(ShamanLogo));
		Add("main_menu", typeof(MainMenuScreen));
		Add("newProfile", typeof(NewProfileScreen));
		SceneEntry profiles = Add("profiles", typeof(ProfilesScreen));
		for (int i = 0; i < 6; i++) profiles.Objects["textZone" + i] = typeof(Sprite);
		Add("options", typeof(OptionsScreen));
		Add("mode_select", typeof(ModeSelect));
		Add("yesno_dialog", typeof(YesNoDialog));
		Add("yesno_dialog_mobile", typeof(YesNoDialog));
		Add("message_dialog", typeof(MessageDialog));
		Add("pause_screen", typeof(PauseScreen));
		Add("credits", typeof(credits));
		Add("demo_screen", typeof(demo_screen));
		Add("ingame_menu", typeof(IngameMenuScreen));

		SceneEntry panel = Add("ingame_panel", typeof(IngamePanel));
		panel.Prefabs["m_tutorialObj"] = typeof(Tutorial);
		panel.Counts["m_animsStars"] = 1;
		panel.Counts["m_animsMatchTree"] = 4;
		// The sand watch shows its count in a label, its first child, which held 0.
		panel.Types["m_sandWatch"] = typeof(TextButton);
		panel.Texts["m_label"] = "0";
		// The panel's controls sit under m_layersParent, which Hide moves off the screen; the menu button stays.
		foreach (FieldInfo field in typeof(IngamePanel).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
			if (serialized && typeof(Component).IsAssignableFrom(field.FieldType) && field.DeclaringType == typeof(IngamePanel) && field.Name != "m_menuButton") panel.Parents[field.Name] = "m_layersParent";
		}

		Add("scene_story", typeof(Script_scene_story));
		SceneEntry map = Add("scene_map", typeof(script_scene_map));
		map.Prefabs["m_bonusGamePrefab"] = typeof(JournalPicture);
		map.Prefabs["m_loackAnim"] = typeof(JournalPicture);

		Add("scene_pairs", typeof(Script_scene_pairs));
		foreach (int chapter in PUZZLE_CHAPTERS) Add("scene_puzzle_" + chapter, typeof(Script_scene_puzzle));
		Add("scene_sliders", typeof(Script_scene_sliders));
		Add("scene_memory", typeof(Script_scene_memory));
		SceneEntry matchThree = Add("scene_match_three", typeof(Scene_match_three));
		foreach (string name in new[] { "chips", "chipsPointsStorage", "grassParent", "gridMatchHighLight" }) matchThree.Objects[name] = null;

		SceneEntry stars = Add("Stars", typeof(Scene_15_mg_sundial_sb));
		stars.Components["m_astroSphere"] = new[] { typeof(SphereCollider) };
		stars.Counts["m_indicator"] = 5;
		stars.Counts["m_starPoses"] = 3;
		// A drag that starts at 0,0,0 counts as none: the sphere sits at the centre of the screen.
		stars.Positions["m_astroSphere"] = new Vector3(App.ScreenWidth / 2, App.ScreenHeight / 2, 0);
		Add("minigame_panel", typeof(MinigamePanel));

		Add("scene_endlevel", typeof(Script_scene_endlevel)).Counts["m_players"] = 5;
	}

	static SceneEntry Add(string name, Type root)
	{
		SceneEntry entry = new SceneEntry(name, root);
		StandIn.RegisterScene(entry);
		return entry;
	}
}
