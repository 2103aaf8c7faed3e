/// <summary>
/// Level and trick score tiers run bronze through platinum in ascending numeric order.
/// </summary>
public enum TopTextType
{
	levelScoreBronze,
	levelScoreSilver,
	levelScoreGold,
	levelScorePlatinum,
	trickScoreBronze,
	trickScoreSilver,
	trickScoreGold,
	trickScorePlatinum,
	skillChallenge,
	highScore
}
