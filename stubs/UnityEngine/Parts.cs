// Stand-in for the Unity parts that have no engine here, so they only keep what they are told:
// Animator, audio, UI, player prefs, application, screen, debug log and the inspector attributes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Each parameter set, by name; a trigger reads true once set.
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        // How many times it was asked to play.
        public int played;

        public void Play()
        {
            played++;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played++;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        // The desktop player, not a phone.
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // No browser here: the address is printed.
        public static void OpenURL(string url)
        {
            System.Console.WriteLine("Open URL: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName, menuName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1, value;
    }
}

namespace UnityEngine.Advertisements
{
    // Empty placeholder, so that the scripts' using compiles; nothing of it is called.
    public static class Advertisement
    {
    }
}
