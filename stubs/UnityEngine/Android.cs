// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. The stand-in plays the Android
// player; a call into Java is logged, since the Android app that hosts the game is not here.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string javaName;
        public AndroidJavaObject(string className) { javaName = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("Android: " + javaName + "." + methodName + "()"); }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(javaName + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
