// Namespaces that files of 003 and 006 name in using lines; they hold no types.
namespace TotalMyselfDataProvider
{
}

namespace Syvetix.EFP.EFPCommon.EFPWebServiceW2
{
}

namespace Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace
{
}
