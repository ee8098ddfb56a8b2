/*
 * A serializable set of public boolean flags, one per report kind, each false until set, with no
 * behaviour of its own.
 */
using System;
namespace Syvetix.StandAloneFiler
{
	[Serializable]
	public class SelectedReports
	{
		public bool FederalW2;
		public bool StateW2;
		public bool LocalW2;
		public bool LocalOther;
		public bool _940;
		public bool _1099;
		public bool MonthlyAct32;
		public bool QuarterlyAct32;
		public bool SUTA;
		public bool _941;
		public bool NewHire;
        public bool _401K;
		public bool SSNV;
		public bool MultipleWorksite;
        public bool MonthlySUTA;

		public SelectedReports()
		{
		}
	}
}
