/*
 * The namespace that CityDropdown imports. Nothing the code uses lives in it: it is declared so the
 * import resolves.
 */
namespace Common
{
}
