// The 006 record classes name this namespace in a using line; it holds no types.
namespace TotalMyselfDataProvider
{
}
