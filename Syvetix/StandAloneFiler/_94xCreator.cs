using System;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Builds the 94x filings that the Form 94x service does not take (periods before 2011, a 941
	/// with Schedule R) with the native engine, as intDLLCreator builds. EFP94xCreator hands them
	/// on; it claims none itself.
	/// </summary>
	public class _94xCreator : ICreator
	{
		public bool ClaimResponsibility(FilingInfo fiToBuild)
		{
			return false;
		}

		public void Build(FilingInfo fiToBuild, FileBuilder.FilingInfoDelegate callback, out string OutputFile)
		{
			new intDLLCreator().Build(fiToBuild, callback, out OutputFile);
		}
	}
}
