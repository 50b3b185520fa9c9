/// <summary>
/// Status codes for the controller API: Ok is 0, Error is -1.
/// </summary>
public enum GvrControllerApiStatus
{
	Error = -1,
	Ok = 0,
	Unsupported = 1,
	NotAuthorized = 2,
	Unavailable = 3,
	ApiServiceObsolete = 4,
	ApiClientObsolete = 5,
	ApiMalfunction = 6,
}
