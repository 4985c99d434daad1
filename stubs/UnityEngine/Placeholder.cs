// Stand-in for the Unity engine: being written (see README).
namespace UnityEngine { }
