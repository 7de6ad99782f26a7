/*
 * The namespace that CKSpecialChemistryInteractivePanel imports; none of its types is used by the files
 * here, so it is declared only so the import resolves.
 */
namespace Stores
{
}
