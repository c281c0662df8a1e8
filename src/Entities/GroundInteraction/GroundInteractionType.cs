/*
 * Kinds of ground an interaction can concern, from plain land to water.
 */
namespace RALVALOR.Game.Entities.GroundInteraction {
	public enum GroundInteractionType {
		Plain,
		Forest,
		Rock,
		PoppyField,
		ToadPond,
		MushroomSwamp,
		CopperOre,
		Ruin,
		Water
	}
}
