/*
 * Lists the ways a scene load can be skipped; Button is the zero default.
 */
namespace Lovatto.SceneLoader{
	public enum SceneSkipType {
		Button,
		Instant,
		InstantComplete,
		AnyKey
	}
}
