namespace RALVALOR.Game.UI {
    /// <summary>
    /// Describes when the ui element should be destroyed
    /// aka when the controller should dispose.
    /// </summary>
    public enum ControllerUiElementDestroyMode {
        /// <summary>
        /// Immediate is 0, so an unset mode means Immediate.
        /// </summary>
        Immediate,
        AddUnload,
        RemoveOnload
    }
}
