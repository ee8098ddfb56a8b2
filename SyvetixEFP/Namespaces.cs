// Namespaces that this library's files name in using lines; they hold no types.
namespace TotalMyselfDataProvider
{
}

namespace Syvetix.EFP.EFPCommon.EFPWebServiceW2
{
}

namespace Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace
{
}
