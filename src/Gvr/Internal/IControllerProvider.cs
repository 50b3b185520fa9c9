/*
 * Lets a controller source pause, resume and copy its state into a given ControllerState.
 */
namespace Gvr.Internal
{
	interface IControllerProvider
	{
		void OnPause();
		void OnResume();
		void ReadState(ControllerState outState);
	}
}
