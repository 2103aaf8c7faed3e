/*
 * Lists the skill challenge kinds, with none as zero, so an unset serialized field falls back to
 * none.
 */
using UnityEngine;

[System.Serializable]
public enum SkillChallengeType
{
	none,
	completeLevel,
	targetTrick,
	numberOfTricksInLine,
	doTrickNumTimes,
	trickForAmountOfTime,
	scoreWithTheseTricks,
	doThisNumberOfJumps,
	ringTheBell,
	impressThePhotographer,
	boostInLevel,
	clearTheGap,
	doTargetTrickNumTimes
}
