// Stand-in for Unity: UI, events, the event system, scene loading, analytics flags and the ad service.
// Nothing here leaves the machine.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image { get { return GetComponent<Image>(); } }
        internal override Component CopyTo(GameObject target)
        {
            Button b = (Button)base.CopyTo(target);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene with the one registered under the build index, a few frames on.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.LoadScene(sceneBuildIndex, op);
            return op;
        }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex, null); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled = true;
        public static bool deviceStatsEnabled = true;
    }

    public static class PerformanceReporting
    {
        public static bool enabled = true;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The ad service: after Initialize it is supported and ready; Show only logs.</summary>
    public static class Advertisement
    {
        public static bool isSupported { get; private set; }
        public static void Initialize(string gameId) { isSupported = true; }
        public static bool IsReady() { return isSupported; }
        public static void Show() { Debug.Log("Advertisement: an ad was shown (stand-in, nothing left the machine)"); }
    }
}
