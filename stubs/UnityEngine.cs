// Stand-in for Unity's UnityEngine package: only the members that src/ and the host in example/
// call. It is not the engine; example/Host.cs does the engine's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public GameObject gameObject;
        public string name => gameObject.name;
    }

    public class GameObject
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private readonly List<GameObject> children = new List<GameObject>();
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        public string name;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            (parent == null ? roots : parent.children).Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public MonoBehaviour GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        /// <summary>
        /// Takes a root object's name, or a path of names such as "Monster Info/Monster3".
        /// </summary>
        public static GameObject Find(string path)
        {
            List<GameObject> level = roots;
            GameObject found = null;
            foreach(string part in path.Split('/'))
            {
                found = level.Find(g => g.name == part);
                if(found == null)
                {
                    return null;
                }
                level = found.children;
            }
            return found;
        }
    }

    public static class Application
    {
        /// <summary>
        /// As in the editor: the Assets folder under the folder the program runs in.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory() + "/Assets";
    }
}
