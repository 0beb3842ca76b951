// Stand-in for the OpenCV face tracker plug-in: three exercises only `using` its namespace, so an
// empty namespace, compiled together with the game, is all it needs.
namespace OpenCVFaceTracker
{
}
