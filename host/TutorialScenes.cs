// The tutorials: the riding tutorials "tutorial_1".."tutorial_5" with tutorialOneController and
// its message zones, and the trick tutorials of the first level of worlds 1-4, with their steps.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The tutorial panels of "UI Root", each showing its text from the term table.</summary>
	static void BuildTutorialPanels()
	{
		// Play finds "Tutorial Object" by name, so the level scene must already hold it.
		TutorialPanelController panels = Play<TutorialPanelController>("Tutorial Object");
		// Every public GameObject field whose name starts with "tut_" gets a panel of that name. A
		// field tut_2_1 would give panel "tut_2_1" with the term "Tutorials/tut_2_1".
		foreach (FieldInfo field in typeof(TutorialPanelController).GetFields())
			if (field.FieldType == typeof(GameObject) && field.Name.StartsWith("tut_")) {
				GameObject panel = Obj(field.Name, panels.transform);
				Term(field.Name + " Text", panel.transform, "Tutorials/" + field.Name);
				// Panels start inactive and are assigned back into their fields.
				panel.SetActive(false);
				field.SetValue(panels, panel);
			}
		// The tick is created under the OK button's parent.
		Transform ok = GameObject.Find("Tutorial OK Button").transform;
		UIController ui = Play<UIController>("UI Root");
		// The panel pops in by its scale, from nothing.
		panels.transform.localScale = Vector3.zero;
		// The pop-in tween starts from scale zero and stays off until started.
		ui.tutorialTweenScale.from = Vector3.zero;
		ui.tutorialTweenScale.enabled = false;
		ui.tickSprite = Add<UISprite>("Tutorial Tick", ok.parent);
		ui.tickSprite.enabled = false;
		ui.tickAlphaTween = ui.tickSprite.gameObject.AddComponent<TweenAlpha>();
		ui.tickScaleTween = ui.tickSprite.gameObject.AddComponent<TweenScale>();
		// Both tick tweens start switched off, matching the hidden tick sprite.
		ui.tickAlphaTween.enabled = ui.tickScaleTween.enabled = false;
	}

	/// <summary>
	/// GameObject.Find returns only active objects and gives null when none matches, so a missing
	/// name fails at GetComponent.
	/// </summary>
	static T Play<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Builds a normal level first, then adds the riding tutorial's controller, its zones and its
	/// buttons.
	/// </summary>
	static void BuildTutorialScene()
	{
		BuildLevel();
		GameObject tutorials = GameObject.Find("Tutorials");
		tutorialOneController controller = tutorials.AddComponent<tutorialOneController>();
		controller.dismissButton = Play<tutorialDismissButton>("Tutorial OK Button");
		Transform course = GameObject.Find("Course").transform;
		// Each zone's controller goes onto the object that Box returns.
		Box("Start Pump Zone", course, 0, new Vector3(0, 0.5f, 0), new Vector3(4, 3, 10), true).AddComponent<pumpColliderController>();
		// The second pump zone acts as a reminder through its flag.
		Box("Pump Reminder Zone", course, 0, new Vector3(20, 0.5f, 0), new Vector3(4, 3, 10), true).AddComponent<pumpColliderController>().isAReminder = true;
		Box("ReleaseCollider", course, 0, new Vector3(28, 1, 0), new Vector3(4, 4, 10), true).AddComponent<releaseColliderController>();
		// The release reminder is set to show only while pump is held.
		Box("Release Reminder Zone", course, 0, new Vector3(34, 1, 0), new Vector3(4, 4, 10), true).AddComponent<releaseColliderController2>().onlyDisplayIfPumpIsHeld = true;
		Box("Dive Zone", course, 0, new Vector3(42, 3, 0), new Vector3(6, 6, 10), true).AddComponent<diveColliderController>();
		Box("End Of Tutorial", course, 0, new Vector3(60, 1, 0), new Vector3(2, 4, 10), true).AddComponent<endOfTutorialOneCollider>();
		// Transform.Find follows the slash path under UI Root, and it also reaches inactive
		// children.
		Transform pause = GameObject.Find("UI Root").transform.Find("Pause Buttons Panel/Pause Buttons");
		// The "Next Tutorial" button is stored on the UIController as its tutorial select button.
		Play<UIController>("UI Root").tutorial_select_button = MenuButton("Next Tutorial Button", pause, Play<ButtonsController>("UI Root"), "NextTutorialButtonPressed", "NEXT TUTORIAL").gameObject;
		MenuButton("Next Section Button", GameObject.Find("Tutorial Object").transform, Play<inputManager>("2. P3 Player"), "TutorialResetToNextSectionButtonPressed", "NEXT SECTION");
		// The riding tutorial starts from the pump zone alone.
		GameObject.Find("Starting Contacts").GetComponent<StartingContacts>().zones = new[] { "Start Pump Zone" };
	}

	/// <summary>The trick tutorial of a world's first level: four steps, one per skill challenge.</summary>
	static void BuildTrickTutorials(int world)
	{
		// Builds four steps. Each has start, end and finish colliders grouped under one object,
		// plus its own trickTutorialController on the shared Tutorials object.
		GameObject tutorials = GameObject.Find("Tutorials");
		Obj("tutorialSign").AddComponent<signController>();
		tutorialDismissButton ok = Play<tutorialDismissButton>("Tutorial OK Button");
		Transform course = GameObject.Find("Course").transform;
		GameObject[] colliders = new GameObject[4];
		trickTutorialController[] steps = new trickTutorialController[4];
		for (int step = 1; step <= 4; step++) {
			colliders[step - 1] = Obj("Tutorial " + step + " Colliders", course);
			Box("Trick Tutorial " + step + " Start", colliders[step - 1].transform, 0, new Vector3(0, 1, 0), new Vector3(4, 4, 10), true);
			Box("Trick Tutorial " + step + " End", colliders[step - 1].transform, 0, new Vector3(50, 1, 0), new Vector3(4, 4, 10), true);
			Box("Trick Tutorial " + step + " Finish", colliders[step - 1].transform, 0, new Vector3(60, 1, 0), new Vector3(2, 4, 10), true);
			trickTutorialController trick = tutorials.AddComponent<trickTutorialController>();
			// The panel group is (world - 1) * 4 + step + 1, capped at 16. World 1 step 1 gives 2,
			// world 4 step 3 gives 16, and world 4 step 4 gives 17, which the cap turns into 16.
			int group = System.Math.Min(16, (world - 1) * 4 + step + 1);
			// For example, world 2 step 3 is named "tut_2_3".
			trick.tutorial_name = "tut_" + world + "_" + step;
			trick.challengeNumber = step;
			trick.panel1Name = "tut_" + group + "_1";
			trick.panel2Name = "tut_" + group + "_2";
			trick.panel3Name = "tut_" + group + "_3";
			trick.panel4Name = "tut_" + group + "_4";
			trick.dismissButton = ok;
			trick.tutorialSignPosition = new Vector3(8, 0, 2);
			// The colliders are found by name right after Box created them, and each is linked
			// back to its step's controller.
			GameObject.Find("Trick Tutorial " + step + " Start").AddComponent<trickTutorialStartCollider>().trickTutorialController = trick;
			GameObject.Find("Trick Tutorial " + step + " End").AddComponent<trickTutorialEndCollider>().trickTutorialController = trick;
			GameObject.Find("Trick Tutorial " + step + " Finish").AddComponent<endOfTrickTutorialCollider>().trickTutorialController = trick;
			steps[step - 1] = trick;
		}
		// All four start colliders are starting zones.
		GameObject.Find("Starting Contacts").GetComponent<StartingContacts>().zones = new[] { "Trick Tutorial 1 Start", "Trick Tutorial 2 Start", "Trick Tutorial 3 Start", "Trick Tutorial 4 Start" };
		// Worlds 1 and 2 get TutorialsController, and worlds 3 and 4 get TutorialsTwoController.
		MonoBehaviour stages = world <= 2 ? (MonoBehaviour)tutorials.AddComponent<TutorialsController>() : tutorials.AddComponent<TutorialsTwoController>();
		System.Type type = stages.GetType();
		for (int step = 1; step <= 4; step++) {
			// The same field names are set on whichever type was chosen, so both types need public
			// fields named, for example, "tutorial1_colliders". A missing field makes GetField
			// return null and SetValue throw.
			type.GetField("tutorial" + step + "_colliders").SetValue(stages, colliders[step - 1]);
			// For example, world 3 step 2 gets the challenge ID "lvl_3_1_skillChallenge2".
			type.GetField("tutorial" + step + "_challenge_ID").SetValue(stages, "lvl_" + world + "_1_skillChallenge" + step);
			type.GetField("script" + step).SetValue(stages, steps[step - 1]);
		}
	}
}
