/*
 * States of a load; callers wait until it reads Loaded.
 */
namespace LANNOLIX.Localization
{
	public enum LoadingStatus
	{
		NotLoaded,
		Loading,
		Loaded
	}
}
