namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// The persistence of a memory table in the object model.
    /// </summary>
    public class ObjectModelMemoryTable : ObjectModelObject, IMemoryTablePersistance
    {
        public ObjectModelMemoryTable(ISessionInformation sessionInfo, string objectName)
            : base(sessionInfo, objectName)
        {
        }
    }
}
