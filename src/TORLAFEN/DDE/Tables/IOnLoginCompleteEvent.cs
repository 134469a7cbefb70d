/*
 * Exposes a login-complete event that tables can subscribe to.
 */
using TORLAFEN.API;

namespace TORLAFEN.DDE.Tables
{
	internal interface IOnLoginCompleteEvent
	{
		event OnLoginCompleteEvent OnLoginComplete;
	}
}
