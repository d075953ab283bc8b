/*
 * Writes one audit row through the stored procedure. Callers pass the category and comment as ints
 * that correspond to the two enums, and the method sends all seven values through this class's own
 * DBManager.
 */
using System.Data;

/// <summary>
/// Shared helpers of the pages: the audit trail that follows every write.
/// </summary>
public class clsFunction
{
    /// <summary>
    /// These numbers are stored in the ActionCategory column. ChallanMaster is pinned to 1 and the
    /// rest follow, so ChallanItem is 3 and Witness is 4, matching the audit queries in the tests.
    /// </summary>
    public enum eActionCategory
    {
        ChallanMaster = 1,
        UpdateChallanMaster,
        ChallanItem,
        Witness
    }

    /// <summary>
    /// These numbers are stored as ActionComment. NoComments is 0, so InsertChallanMaster is 1,
    /// InsertChallanItem is 3 and InsertWitness is 4.
    /// </summary>
    public enum eActionComment
    {
        NoComments = 0,
        InsertChallanMaster,
        UpdateChallanMaster,
        InsertChallanItem,
        InsertWitness
    }

    /// <summary>
    /// This is a DBManager separate from any page's, so the parameter array built here never
    /// replaces one a page is building on its own instance.
    /// </summary>
    AccessDB dbobj = new AccessDB();

    /// <summary>
    /// Writes one audit row through sp_InsertAuditData.
    /// </summary>
    public void Insert_AuditData(int userId, string actionDateTime, int actionCategory, int recordId, string operation, int actionComment, string status)
    {
        // Open comes first and ExecuteNonQuery closes the connection again. Every slot of the
        // seven-entry array is filled, because the whole array is added to the command.
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@UserID", userId, "Input", 0);
        dbobj.dbManager.AddParameters(1, "@ActionDateTime", actionDateTime, "Input", 0);
        dbobj.dbManager.AddParameters(2, "@ActionCategory", actionCategory, "Input", 0);
        dbobj.dbManager.AddParameters(3, "@RecordID", recordId, "Input", 0);
        dbobj.dbManager.AddParameters(4, "@Operation", operation, "Input", 0);
        dbobj.dbManager.AddParameters(5, "@ActionComment", actionComment, "Input", 0);
        dbobj.dbManager.AddParameters(6, "@Status", status, "Input", 0);
        dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_InsertAuditData");
    }
}
