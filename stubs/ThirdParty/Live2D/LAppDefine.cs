// Stand-in for the Live2D Cubism 2 sample framework (LAppDefine): the motion priorities that the scripts name.
public class LAppDefine
{
	// モーションの優先度
	public const int PRIORITY_NONE = 0;
	public const int PRIORITY_IDLE = 1;
	public const int PRIORITY_NORMAL = 2;
	public const int PRIORITY_FORCE = 3;
}
