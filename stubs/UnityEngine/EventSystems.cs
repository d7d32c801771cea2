// Part of the plain stand-in of the Unity engine: the UI event system (its enabled flag gates the player's taps).
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>Not Unity's: what IsPointerOverGameObject answers; the player sets it while a touch lies on the UI.</summary>
        public static bool PointerOverGameObject;

        /// <summary>The event system that became active last (null once it stops being active).</summary>
        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject(int pointerId) => PointerOverGameObject;

        protected internal override void EngineEnable() => current = this;
        protected internal override void EngineDisable() { if (current == this) current = null; }
    }
}
