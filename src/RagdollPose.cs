/// <summary>
/// Holds nine joint angles as whole-number ints, covering shoulders, elbows, spine, hips and knees.
/// </summary>
internal struct RagdollPose
{
	private int shoulderLeftAngle;
	private int shoulderRightAngle;
	private int elbowLeftAngle;
	private int elbowRightAngle;
	private int spineAngle;
	private int hipLeftAngle;
	private int hipRightAngle;
	private int kneeLeftAngle;
	private int kneeRightAngle;
}
