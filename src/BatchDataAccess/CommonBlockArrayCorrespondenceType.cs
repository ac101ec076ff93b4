namespace Welbetor.IA.iPCS.CENTUMVP.ENG.Batch.Library.BatchDataAccess
{
    /// <summary>
    /// Correspondence of an array dimension of a common block to another
    /// </summary>
    public enum CommonBlockArrayCorrespondenceType
    {
        /// <summary>
        /// No correspondence
        /// </summary>
        NoCorrespondence = 0
    }
}
