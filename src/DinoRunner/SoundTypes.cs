/*
 * Whether a sound is an effect or music.
 */
namespace DinoRunner
{
	public enum SoundTypes
	{
		Effect,
		Music
	}
}
