/*
 * The namespace that CameraControl imports; none of its types is used by the files here.
 */
namespace CSCommon
{
}
