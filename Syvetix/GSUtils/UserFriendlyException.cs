using System;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// An error whose message is written for the user, to be shown as it is.
	/// </summary>
	[Serializable]
	public class UserFriendlyException : Exception
	{
		public UserFriendlyException(string message)
			: base(message)
		{
		}

		public UserFriendlyException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
