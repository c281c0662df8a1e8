namespace RALVALOR.Game.Entities.Tiles {
	public enum GrowingResourceWaterBehaviourMode {
		Move,
		Hide
	}
}
