/// <summary>
/// Callbacks for an object being entered, left and triggered by gaze.
/// </summary>
public interface IGvrGazeResponder
{
	void OnGazeEnter();
	void OnGazeExit();
	void OnGazeTrigger();
}
