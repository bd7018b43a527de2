// Stand-in for the Live2D sample framework's ControlParameters: the touch states that Live2DManager.TouchState
// compares the SDK's answer with.
public class ControlParameters
{
	public enum State
	{
		IDLE,
		STAY,
		STROKE,
	}
}
