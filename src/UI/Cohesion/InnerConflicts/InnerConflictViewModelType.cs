/*
 * Inner conflict view states: progressing, active or finished, values 0 to 2.
 */
namespace RALVALOR.Game.UI.Cohesion.InnerConflicts {
    public enum InnerConflictViewModelType {
        Progressing,
        Active,
        Finished
    }
}
