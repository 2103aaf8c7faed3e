/*
 * Shows a world's completion on a menu tile. For world 1, or a world whose unlock preference is 1,
 * Start sums saved progress values into a percentage, colours the progress sprite by band and
 * writes the number. For any other world it hides the label, disables the button collider, greys
 * the sprite and shows the lock.
 */
using UnityEngine;

public class worldDisplay : MonoBehaviour
{	
	UISprite percentageSprite;
	UISprite lockSprite;
	UILabel levelPercentageLabel;
	BoxCollider buttonCollider;
		
	public int worldNumber;
	float percentageComplete;

	Color red;
	Color orange;
	Color yellow;
	Color green;
	Color grey;

	private void Start()
	{		
		SetupColors();
		CalculatePercentage();
	}
	
	
	private void SetupColors()
	{
		red = new Color(221/255f, 91/255f, 77/255f);
		orange = new Color(218/255f, 144/255f, 78/255f);
		yellow = new Color(218/255f, 208/255f, 78/255f);
		green = new Color(74/255f, 177/255f, 157/255f);
		grey = new Color(140/255f, 140/255f, 140/255f);	
		
		levelPercentageLabel = transform.Find("Percent").GetComponent<UILabel>();
		percentageSprite = transform.Find("Progress Sprite").GetComponent<UISprite>();
		lockSprite = transform.Find("Lock Sprite").GetComponent<UISprite>();
		buttonCollider = transform.Find("World Button").GetComponent<BoxCollider>();
		
		// World 1 is always unlocked; world 3, for example, needs unlockWorld3 set to 1.
		if(worldNumber == 1 || Prime31.P31Prefs.getInt("unlockWorld" + worldNumber) == 1){
			CalculatePercentage();
			SetLabelColor();
			levelPercentageLabel.text = percentageComplete.ToString();
		}else{
			levelPercentageLabel.enabled = false;
			buttonCollider.enabled = false;
			percentageSprite.color = grey;
			lockSprite.enabled = true;
		}
	}
	
	
	void CalculatePercentage()
	{		
		// Sums twelve saved values for each of levels 1 to 10, with keys such as
		// lvl_2_3_trickScore1 for world 2 level 3; a missing key counts as 0.
		int completedLevels = 0;	
		for(int j = 0 ; j < 10 ; j++){
			int lvlCompleted = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_levelCompleted", 0);
			int lvlScore1 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_levelScore1", 0);
			int lvlScore2 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_levelScore2", 0);
			int lvlScore3 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_levelScore3", 0);
			int lvlScore4 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_levelScore4", 0);
			int trickScore1 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_trickScore1", 0);
			int trickScore2 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_trickScore2", 0);
			int trickScore3 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_trickScore3", 0);
			int trickScore4 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_trickScore4", 0);
			int skillChallenge1 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_skillChallenge1", 0);
			int skillChallenge2 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_skillChallenge2", 0);
			int skillChallenge3 = Prime31.P31Prefs.getInt("lvl_" + worldNumber + "_" + (j+1) + "_skillChallenge3", 0);
			completedLevels += (lvlCompleted + lvlScore1 + lvlScore2 + lvlScore3 + lvlScore4 + trickScore1 + trickScore2 + trickScore3 + trickScore4 + skillChallenge1 + skillChallenge2 + skillChallenge3);
		}
		// Dividing by 100 and then multiplying by 100 leaves the raw sum as a float, so 37 stored
		// ones give 37.
		percentageComplete = (completedLevels / 100f) * 100;
	}
	
	
	/// <summary>
	/// Below 25 gives red, below 50 orange, below 75 yellow, and anything else green; for example,
	/// 60 gives yellow.
	/// </summary>
	void SetLabelColor()
	{
		if(percentageComplete < 25)
		{
			percentageSprite.color = red;
		}
		else if(percentageComplete < 50)
		{
			percentageSprite.color = orange;
		}
		else if(percentageComplete < 75)
		{
			percentageSprite.color = yellow;
		}
		else
		{
			percentageSprite.color = green;
		}
	}
}
