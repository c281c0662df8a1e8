/*
 * Adapt aliases Move, both 0, so they compare equal; Hide is 1.
 */
namespace RALVALOR.Game.Entities.Tiles {
	public enum GrowingResourceWaterBehaviourMode {
		Move,
		Adapt = Move,
		Hide
	}
}
