// Stand-in for the Unity engine (UnityEngine assembly).
namespace UnityEngine { public class Object { } public class Component : Object {} public class Behaviour : Component {} public class MonoBehaviour : Behaviour {} }
