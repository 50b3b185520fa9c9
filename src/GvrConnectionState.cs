/// <summary>
/// Controller connection states, with Error at -1 below Disconnected at 0.
/// </summary>
public enum GvrConnectionState
{
	Error = -1,
	Disconnected = 0,
	Scanning = 1,
	Connecting = 2,
	Connected = 3,
}
