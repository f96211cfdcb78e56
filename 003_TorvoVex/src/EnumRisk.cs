namespace TorvoVex
{
    /// <summary>
    /// IDs of the three idea risk levels, as IdeaRiskController colours them.
    /// </summary>
    public enum EnumRisk
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
}
