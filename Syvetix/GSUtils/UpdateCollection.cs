using System.Collections.Generic;
using System.Linq;
using Syvetix.GSUtils.UpdateServiceSpace;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// The updates that a product needs, as the update service listed them.
	/// </summary>
	public class UpdateCollection : List<UpdateFile>
	{
		/// <summary>
		/// True when every update may be installed without asking the user.
		/// </summary>
		public bool AllUpdatesTransparent
		{
			get { return this.All(u => u.Transparent); }
		}

		public bool HasSQL
		{
			get { return this.Any(u => u.Kind == "SQL"); }
		}

		/// <summary>
		/// True when an update is a Dynamics GP Dexterity chunk (.cnk) file.
		/// </summary>
		public bool HasCNK
		{
			get { return this.Any(u => u.Kind == "CNK"); }
		}
	}
}
