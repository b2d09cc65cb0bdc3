// Stand-in for the Unity engine (UnityEngine): type skeleton, filled in by the other files of this folder.
using System;
namespace UnityEngine
{
}
