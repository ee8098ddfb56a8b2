// Stand-in for the maker's native e-file engine (SyveTix.InternalDll), which can't be had.
namespace SyveTix
{
	/// <summary>
	/// The engine that builds the filings the EFP engine does not build.
	/// </summary>
	public class InternalDll
	{
	}
}
