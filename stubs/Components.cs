// A plain stand-in for the Unity engine, written from the game scripts' calls: animator, sound,
// camera, UI text, navigation agent and input actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    // The stand-in's speaker writes the sound's name to the console.
    public class AudioSource : Behaviour
    {
        public void Play() => Console.WriteLine("sound: " + name);
    }

    public class Camera : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    // Walks its transform straight toward the destination at speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        void Update()
        {
            if (destination is not Vector3 target) return;
            Vector3 way = target - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext { }

        static readonly List<InputAction> enabledActions = new();
        public readonly string name;
        Vector2 value;
        public event Action<CallbackContext> performed;

        public InputAction(string name) { this.name = name; }

        public void Enable() { if (!enabledActions.Contains(this)) enabledActions.Add(this); }
        public void Disable() => enabledActions.Remove(this);
        public T ReadValue<T>() => (T)(typeof(T) == typeof(float) ? (object)value.x : value);
        public bool IsPressed() => value.x != 0 || value.y != 0;

        // The host sets the value on every enabled action of that name; going down raises performed.
        public static void Set(string name, Vector2 value)
        {
            foreach (var action in enabledActions.Where(a => a.name == name).ToList())
            {
                bool wasPressed = action.IsPressed();
                action.value = value;
                if (!wasPressed && action.IsPressed()) action.performed?.Invoke(default);
            }
        }
    }
}
