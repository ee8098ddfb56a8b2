namespace Syvetix.EFP
{
    public static class EFPValidationTypes
    {
        /// <summary>
        /// The error ID of "no payroll information applies to this filing" (as NewHireValidator reports it).
        /// </summary>
        public const int NoPayrollData = 3009;
    }
}
