namespace RALVALOR.Core.Models.MacroTiles
{
    public enum MacroTileSize
    {
        Enormous,
        Huge,
        Large,
        LargeRoad,
        Medium,
        MediumTriangle,
        Small,
        GetDebugMeshColor,
        GetPositions,
    }
}
