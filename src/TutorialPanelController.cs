/*
 * Shows one tutorial panel at a time out of 71 assigned in the inspector. EnablePanel first hides
 * every panel through DisableAllPanels, then compares the requested name against each field's name
 * written as a string and activates the matching panel. The string must be spelled exactly like
 * the field. A name that matches nothing leaves every panel hidden, so EnablePanel also serves as
 * a hide-all call.
 */
using UnityEngine;

public class TutorialPanelController : MonoBehaviour {
	
	/// <summary>
	/// The tut_1_ set runs from 0 to 10, eleven panels; every later set, tut_2_ to tut_16_, has
	/// four panels numbered from 1, so there is no tut_2_0.
	/// </summary>
	public GameObject tut_1_0;
	public GameObject tut_1_1;
	public GameObject tut_1_2;
	public GameObject tut_1_3;
	public GameObject tut_1_4;
	public GameObject tut_1_5;
	public GameObject tut_1_6;
	public GameObject tut_1_7;
	public GameObject tut_1_8;
	public GameObject tut_1_9;
	public GameObject tut_1_10;	
	/// <summary>
	/// A new panel needs three things: a field here, a line in DisableAllPanels and a name check in
	/// EnablePanel. Without the check it never shows; without the DisableAllPanels line it stays
	/// visible when another panel opens.
	/// </summary>
	public GameObject tut_2_1;
	public GameObject tut_2_2;
	public GameObject tut_2_3;
	public GameObject tut_2_4;
	public GameObject tut_3_1;
	public GameObject tut_3_2;
	public GameObject tut_3_3;
	public GameObject tut_3_4;
	public GameObject tut_4_1;
	public GameObject tut_4_2;
	public GameObject tut_4_3;
	public GameObject tut_4_4;
	public GameObject tut_5_1;
	public GameObject tut_5_2;
	public GameObject tut_5_3;
	public GameObject tut_5_4;
	public GameObject tut_6_1;
	public GameObject tut_6_2;
	public GameObject tut_6_3;
	public GameObject tut_6_4;
	public GameObject tut_7_1;
	public GameObject tut_7_2;
	public GameObject tut_7_3;
	public GameObject tut_7_4;
	public GameObject tut_8_1;
	public GameObject tut_8_2;
	public GameObject tut_8_3;
	public GameObject tut_8_4;
	public GameObject tut_9_1;
	public GameObject tut_9_2;
	public GameObject tut_9_3;
	public GameObject tut_9_4;
	public GameObject tut_10_1;
	public GameObject tut_10_2;
	public GameObject tut_10_3;
	public GameObject tut_10_4;
	public GameObject tut_11_1;
	public GameObject tut_11_2;
	public GameObject tut_11_3;
	public GameObject tut_11_4;
	public GameObject tut_12_1;
	public GameObject tut_12_2;
	public GameObject tut_12_3;
	public GameObject tut_12_4;
	public GameObject tut_13_1;
	public GameObject tut_13_2;
	public GameObject tut_13_3;
	public GameObject tut_13_4;
	public GameObject tut_14_1;
	public GameObject tut_14_2;
	public GameObject tut_14_3;
	public GameObject tut_14_4;
	public GameObject tut_15_1;
	public GameObject tut_15_2;
	public GameObject tut_15_3;
	public GameObject tut_15_4;
	public GameObject tut_16_1;
	public GameObject tut_16_2;
	public GameObject tut_16_3;
	/// <summary>
	/// This is the final field; the fields total 71, eleven in the tut_1_ set plus fifteen sets of
	/// four.
	/// </summary>
	public GameObject tut_16_4;
	
	/// <summary>
	/// Deactivates each of the 71 panels unconditionally, whether or not it is visible, so every
	/// call does the same work; the list must mirror the field list exactly.
	/// </summary>
	void DisableAllPanels()
	{
		// Order here has no effect on the result, since every panel ends inactive and none is
		// re-enabled inside this method.
		NGUITools.SetActive(tut_1_0, false);
		NGUITools.SetActive(tut_1_1, false);
		NGUITools.SetActive(tut_1_2, false);
		NGUITools.SetActive(tut_1_3, false);
		NGUITools.SetActive(tut_1_4, false);
		NGUITools.SetActive(tut_1_5, false);
		NGUITools.SetActive(tut_1_6, false);
		NGUITools.SetActive(tut_1_7, false);
		NGUITools.SetActive(tut_1_8, false);
		NGUITools.SetActive(tut_1_9, false);
		NGUITools.SetActive(tut_1_10, false);
		NGUITools.SetActive(tut_2_1, false);
		NGUITools.SetActive(tut_2_2, false);
		NGUITools.SetActive(tut_2_3, false);
		NGUITools.SetActive(tut_2_4, false);
		NGUITools.SetActive(tut_3_1, false);
		NGUITools.SetActive(tut_3_2, false);
		NGUITools.SetActive(tut_3_3, false);
		NGUITools.SetActive(tut_3_4, false);
		NGUITools.SetActive(tut_4_1, false);
		NGUITools.SetActive(tut_4_2, false);
		NGUITools.SetActive(tut_4_3, false);
		NGUITools.SetActive(tut_4_4, false);
		NGUITools.SetActive(tut_5_1, false);
		NGUITools.SetActive(tut_5_2, false);
		NGUITools.SetActive(tut_5_3, false);
		NGUITools.SetActive(tut_5_4, false);
		NGUITools.SetActive(tut_6_1, false);
		NGUITools.SetActive(tut_6_2, false);
		NGUITools.SetActive(tut_6_3, false);
		NGUITools.SetActive(tut_6_4, false);
		NGUITools.SetActive(tut_7_1, false);
		NGUITools.SetActive(tut_7_2, false);
		NGUITools.SetActive(tut_7_3, false);
		NGUITools.SetActive(tut_7_4, false);
		NGUITools.SetActive(tut_8_1, false);
		NGUITools.SetActive(tut_8_2, false);
		NGUITools.SetActive(tut_8_3, false);
		NGUITools.SetActive(tut_8_4, false);
		NGUITools.SetActive(tut_9_1, false);
		NGUITools.SetActive(tut_9_2, false);
		NGUITools.SetActive(tut_9_3, false);
		NGUITools.SetActive(tut_9_4, false);
		NGUITools.SetActive(tut_10_1, false);
		NGUITools.SetActive(tut_10_2, false);
		NGUITools.SetActive(tut_10_3, false);
		NGUITools.SetActive(tut_10_4, false);
		NGUITools.SetActive(tut_11_1, false);
		NGUITools.SetActive(tut_11_2, false);
		NGUITools.SetActive(tut_11_3, false);
		NGUITools.SetActive(tut_11_4, false);
		NGUITools.SetActive(tut_12_1, false);
		NGUITools.SetActive(tut_12_2, false);
		NGUITools.SetActive(tut_12_3, false);
		NGUITools.SetActive(tut_12_4, false);
		NGUITools.SetActive(tut_13_1, false);
		NGUITools.SetActive(tut_13_2, false);
		NGUITools.SetActive(tut_13_3, false);
		NGUITools.SetActive(tut_13_4, false);
		NGUITools.SetActive(tut_14_1, false);
		NGUITools.SetActive(tut_14_2, false);
		NGUITools.SetActive(tut_14_3, false);
		NGUITools.SetActive(tut_14_4, false);
		NGUITools.SetActive(tut_15_1, false);
		NGUITools.SetActive(tut_15_2, false);
		NGUITools.SetActive(tut_15_3, false);
		NGUITools.SetActive(tut_15_4, false);
		NGUITools.SetActive(tut_16_1, false);
		NGUITools.SetActive(tut_16_2, false);
		NGUITools.SetActive(tut_16_3, false);
		// After this line no tutorial panel is active; EnablePanel relies on that so at most one
		// panel is visible when it returns.
		NGUITools.SetActive(tut_16_4, false);
	}

	/// <summary>
	/// name must not be null: the first name.Equals call would throw, after DisableAllPanels has
	/// already hidden everything. Each check is an independent if rather than else-if, so all 71
	/// comparisons run on every call even after a match.
	/// </summary>
	public void EnablePanel(string name)
	{
		// Hiding first is what makes the switch exclusive; if it ran after the checks, the panel
		// just shown would be hidden again.
		DisableAllPanels();
		
		// string.Equals here is ordinal and case-sensitive, so Tut_1_0, or tut_1_0 with a trailing
		// space, matches nothing and the screen stays empty.
		if(name.Equals("tut_1_0"))
		{
			NGUITools.SetActive(tut_1_0, true);
		}
		// Matching is exact, not prefix: tut_1_10 fails this check for tut_1_1 and only succeeds
		// at its own check further down.
		if(name.Equals("tut_1_1"))
		{
			NGUITools.SetActive(tut_1_1, true);
		}
		if(name.Equals("tut_1_2"))
		{
			NGUITools.SetActive(tut_1_2, true);
		}
		if(name.Equals("tut_1_3"))
		{
			NGUITools.SetActive(tut_1_3, true);
		}
		if(name.Equals("tut_1_4"))
		{
			NGUITools.SetActive(tut_1_4, true);
		}
		if(name.Equals("tut_1_5"))
		{
			NGUITools.SetActive(tut_1_5, true);
		}
		if(name.Equals("tut_1_6"))
		{
			NGUITools.SetActive(tut_1_6, true);
		}
		if(name.Equals("tut_1_7"))
		{
			NGUITools.SetActive(tut_1_7, true);
		}
		if(name.Equals("tut_1_8"))
		{
			NGUITools.SetActive(tut_1_8, true);
		}
		if(name.Equals("tut_1_9"))
		{
			NGUITools.SetActive(tut_1_9, true);
		}
		// This is the 11th check; the tut_1_ set has more panels than any other, so the tut_2_
		// checks start at position 12.
		if(name.Equals("tut_1_10"))
		{
			NGUITools.SetActive(tut_1_10, true);
		}
		if(name.Equals("tut_2_1"))
		{
			NGUITools.SetActive(tut_2_1, true);
		}
		if(name.Equals("tut_2_2"))
		{
			NGUITools.SetActive(tut_2_2, true);
		}
		// For the name tut_2_3, the thirteen earlier checks fail, this one activates tut_2_3, and
		// the remaining 57 fail, leaving exactly one panel active.
		if(name.Equals("tut_2_3"))
		{
			NGUITools.SetActive(tut_2_3, true);
		}
		if(name.Equals("tut_2_4"))
		{
			NGUITools.SetActive(tut_2_4, true);
		}
		if(name.Equals("tut_3_1"))
		{
			NGUITools.SetActive(tut_3_1, true);
		}
		if(name.Equals("tut_3_2"))
		{
			NGUITools.SetActive(tut_3_2, true);
		}
		if(name.Equals("tut_3_3"))
		{
			NGUITools.SetActive(tut_3_3, true);
		}
		if(name.Equals("tut_3_4"))
		{
			NGUITools.SetActive(tut_3_4, true);
		}		
		// Each name string is unique among the 71 checks, so no single input can match two checks
		// and activate two panels.
		if(name.Equals("tut_4_1"))
		{
			NGUITools.SetActive(tut_4_1, true);
		}
		if(name.Equals("tut_4_2"))
		{
			NGUITools.SetActive(tut_4_2, true);
		}
		if(name.Equals("tut_4_3"))
		{
			NGUITools.SetActive(tut_4_3, true);
		}
		if(name.Equals("tut_4_4"))
		{
			NGUITools.SetActive(tut_4_4, true);
		}
		if(name.Equals("tut_5_1"))
		{
			NGUITools.SetActive(tut_5_1, true);
		}
		if(name.Equals("tut_5_2"))
		{
			NGUITools.SetActive(tut_5_2, true);
		}
		if(name.Equals("tut_5_3"))
		{
			NGUITools.SetActive(tut_5_3, true);
		}
		if(name.Equals("tut_5_4"))
		{
			NGUITools.SetActive(tut_5_4, true);
		}
		if(name.Equals("tut_6_1"))
		{
			NGUITools.SetActive(tut_6_1, true);
		}
		if(name.Equals("tut_6_2"))
		{
			NGUITools.SetActive(tut_6_2, true);
		}
		if(name.Equals("tut_6_3"))
		{
			NGUITools.SetActive(tut_6_3, true);
		}
		if(name.Equals("tut_6_4"))
		{
			NGUITools.SetActive(tut_6_4, true);
		}
		if(name.Equals("tut_7_1"))
		{
			NGUITools.SetActive(tut_7_1, true);
		}
		if(name.Equals("tut_7_2"))
		{
			NGUITools.SetActive(tut_7_2, true);
		}
		if(name.Equals("tut_7_3"))
		{
			NGUITools.SetActive(tut_7_3, true);
		}
		if(name.Equals("tut_7_4"))
		{
			NGUITools.SetActive(tut_7_4, true);
		}
		if(name.Equals("tut_8_1"))
		{
			NGUITools.SetActive(tut_8_1, true);
		}
		if(name.Equals("tut_8_2"))
		{
			NGUITools.SetActive(tut_8_2, true);
		}
		if(name.Equals("tut_8_3"))
		{
			NGUITools.SetActive(tut_8_3, true);
		}
		if(name.Equals("tut_8_4"))
		{
			NGUITools.SetActive(tut_8_4, true);
		}
		if(name.Equals("tut_9_1"))
		{
			NGUITools.SetActive(tut_9_1, true);
		}
		if(name.Equals("tut_9_2"))
		{
			NGUITools.SetActive(tut_9_2, true);
		}
		if(name.Equals("tut_9_3"))
		{
			NGUITools.SetActive(tut_9_3, true);
		}
		if(name.Equals("tut_9_4"))
		{
			NGUITools.SetActive(tut_9_4, true);
		}
		// From tut_10_ on the first number has two digits; tut_10_1 and tut_1_10 are different
		// strings and each only matches its own check.
		if(name.Equals("tut_10_1"))
		{
			NGUITools.SetActive(tut_10_1, true);
		}
		if(name.Equals("tut_10_2"))
		{
			NGUITools.SetActive(tut_10_2, true);
		}
		if(name.Equals("tut_10_3"))
		{
			NGUITools.SetActive(tut_10_3, true);
		}
		if(name.Equals("tut_10_4"))
		{
			NGUITools.SetActive(tut_10_4, true);
		}
		if(name.Equals("tut_11_1"))
		{
			NGUITools.SetActive(tut_11_1, true);
		}
		if(name.Equals("tut_11_2"))
		{
			NGUITools.SetActive(tut_11_2, true);
		}
		if(name.Equals("tut_11_3"))
		{
			NGUITools.SetActive(tut_11_3, true);
		}
		if(name.Equals("tut_11_4"))
		{
			NGUITools.SetActive(tut_11_4, true);
		}
		if(name.Equals("tut_12_1"))
		{
			NGUITools.SetActive(tut_12_1, true);
		}
		if(name.Equals("tut_12_2"))
		{
			NGUITools.SetActive(tut_12_2, true);
		}
		if(name.Equals("tut_12_3"))
		{
			NGUITools.SetActive(tut_12_3, true);
		}
		if(name.Equals("tut_12_4"))
		{
			NGUITools.SetActive(tut_12_4, true);
		}
		if(name.Equals("tut_13_1"))
		{
			NGUITools.SetActive(tut_13_1, true);
		}
		if(name.Equals("tut_13_2"))
		{
			NGUITools.SetActive(tut_13_2, true);
		}
		if(name.Equals("tut_13_3"))
		{
			NGUITools.SetActive(tut_13_3, true);
		}
		if(name.Equals("tut_13_4"))
		{
			NGUITools.SetActive(tut_13_4, true);
		}
		if(name.Equals("tut_14_1"))
		{
			NGUITools.SetActive(tut_14_1, true);
		}
		if(name.Equals("tut_14_2"))
		{
			NGUITools.SetActive(tut_14_2, true);
		}
		if(name.Equals("tut_14_3"))
		{
			NGUITools.SetActive(tut_14_3, true);
		}
		if(name.Equals("tut_14_4"))
		{
			NGUITools.SetActive(tut_14_4, true);
		}
		if(name.Equals("tut_15_1"))
		{
			NGUITools.SetActive(tut_15_1, true);
		}
		if(name.Equals("tut_15_2"))
		{
			NGUITools.SetActive(tut_15_2, true);
		}
		if(name.Equals("tut_15_3"))
		{
			NGUITools.SetActive(tut_15_3, true);
		}
		if(name.Equals("tut_15_4"))
		{
			NGUITools.SetActive(tut_15_4, true);
		}
		// The tut_16_ checks are the last four; a name added after this point must also be added
		// to DisableAllPanels so later calls hide it.
		if(name.Equals("tut_16_1"))
		{
			NGUITools.SetActive(tut_16_1, true);
		}
		if(name.Equals("tut_16_2"))
		{
			NGUITools.SetActive(tut_16_2, true);
		}
		if(name.Equals("tut_16_3"))
		{
			NGUITools.SetActive(tut_16_3, true);
		}
		// If nothing matched, the method returns with every panel hidden and raises no error;
		// callers get no signal that the name was unknown.
		if(name.Equals("tut_16_4"))
		{
			NGUITools.SetActive(tut_16_4, true);
		}
	}
}
