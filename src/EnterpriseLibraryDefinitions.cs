namespace Rendario.Applications.SAL.Infrastructure
{
    /// <summary>
    /// These names must match the Policy Injection and Exception Handling configuration entries
    /// exactly.
    /// </summary>
    public class EnterpriseLibraryDefinitions
    {
        /// <summary>
        /// Policy injection Matching rule.
        /// CallHandler tag on SAL.Interface methods.
        /// </summary>
        public const string SalInterfaceMethodTag = "SalInterfaceMethod";

        /// <summary>
        /// Exception policy that handles interface methods.
        /// </summary>
        public const string SalInterfaceExceptionPolicy = "SalInterfaceExceptionPolicy";
    }
}
