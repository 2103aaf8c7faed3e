// Stand-in for the device's replay-recording service: no device here can record, so it always
// answers that recording is unavailable.
public static class ReplayRecorder
{
	public static bool IsRecordingAvailable { get { return false; } }
}
