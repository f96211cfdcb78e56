namespace TordeBex;

/// <summary>
/// IDs of the ProcurementType rows that the project window treats apart. Manufactured entries
/// (3) take hourly rate and efficiency from their parent, as vmProductTree does for ID 3.
/// </summary>
public enum ProcurementTypeID
{
    Manufacturing = 3
}
