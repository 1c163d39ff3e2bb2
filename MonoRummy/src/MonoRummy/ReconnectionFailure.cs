/*
 * Origins for reconnection failure handling. FROM_MAIN_ACTIVITY is 0, so it is the default.
 */
namespace MonoRummy
{
    public enum ReconnectionFailure
    {
		FROM_MAIN_ACTIVITY,
        FROM_GAME_ACTIVITY,
		FROM_MTT_ACTIVITY,
        FROM_FREEROLL_ACTIVITY,
		NOANYACTIVITY,
		FROM_CASHIER_ACTIVITY,
		AUTO
    }

}
