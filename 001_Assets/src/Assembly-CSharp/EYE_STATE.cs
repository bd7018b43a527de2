/*
 * Internal eye states in declared order, STATE_FIRST at 0 through STATE_OPENING at 4.
 */
namespace live2d.framework
{
    internal enum EYE_STATE
    {
        STATE_FIRST,
        STATE_INTERVAL,
        STATE_CLOSING,
        STATE_CLOSED,
        STATE_OPENING
    }
}
