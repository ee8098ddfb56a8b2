// Namespaces that this library's files name in using lines; they hold no types.
namespace Syvetix.IntDll
{
}

namespace Syvetix.Other
{
}

namespace Syvetix.Reports
{
}

namespace Syvetix.StandAloneFiler.Reports
{
}

namespace Syvetix.Submitter
{
}

namespace Syvetix.GridCommon
{
}

namespace Syvetix.EFP.DeadlineCalculator
{
}

namespace Syvetix.DAClassStructure
{
}

namespace Syvetix.Utilities
{
}

namespace Syvetix.GPControls
{
}
