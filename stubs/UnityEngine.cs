// Stand-in for the Unity engine types the plug-in uses; the engine itself is not rebuilt.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
    public class Object
    {
        public string name { get; set; }
    }
    public class MonoBehaviour : Object
    {
    }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new();
        }
    }
}
