using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color { }
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
        public float width => throw null;
    }
    public struct Bounds
    {
        public Vector3 center => throw null;
        public Vector3 size => throw null;
        public Vector3 min => throw null;
        public Vector3 max => throw null;
    }
    public struct Ray { public Vector3 origin => throw null; }
    public struct Keyframe { public Keyframe(float time, float value) { } }
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { }
        public int AddKey(float time, float value) => throw null;
        public float Evaluate(float time) => throw null;
    }
    public sealed class AnimationClip : Object
    {
        public bool legacy { get => throw null; set { } }
        public float length => throw null;
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
        public void AddEvent(AnimationEvent evt) { }
    }
    public sealed class AnimationEvent
    {
        public float time { get => throw null; set { } }
        public string functionName { get => throw null; set { } }
    }
    public sealed class AnimationState
    {
        public float time { get => throw null; set { } }
        public AnimationClip clip => throw null;
    }
    public sealed class Animation : Behaviour
    {
        public AnimationState this[string name] => throw null;
        public bool Play(string animation) => throw null;
        public void Stop() { }
        public void AddClip(AnimationClip clip, string newName) { }
    }
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetInteger(string name, int value) { }
        public void StopPlayback() { }
    }
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }
    public struct Touch
    {
        public TouchPhase phase => throw null;
        public Vector2 position => throw null;
    }
    public enum KeyCode { Escape = 27, C = 99, L = 108, V = 118, W = 119, X = 120, Z = 122 }
    public sealed class Input
    {
        public static bool GetKeyDown(KeyCode key) => throw null;
        public static bool GetKeyUp(KeyCode key) => throw null;
        public static bool GetMouseButton(int button) => throw null;
        public static bool GetMouseButtonDown(int button) => throw null;
        public static bool GetMouseButtonUp(int button) => throw null;
        public static Vector3 mousePosition => throw null;
        public static int touchCount => throw null;
        public static Touch GetTouch(int index) => throw null;
    }
    public sealed class Camera : Behaviour
    {
        public static Camera main => throw null;
        public float orthographicSize { get => throw null; set { } }
        public Vector3 ScreenToWorldPoint(Vector3 position) => throw null;
        public Ray ScreenPointToRay(Vector3 pos) => throw null;
    }
    public class Collider2D : Behaviour { }
    public class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => throw null;
    }
    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => throw null;
    }
    public struct Mathf
    {
        public static int Clamp(int value, int min, int max) => throw null;
        public static float Max(float a, float b) => throw null;
        public static float Min(float a, float b) => throw null;
        public static int CeilToInt(float f) => throw null;
    }
    public sealed class Random
    {
        public static int Range(int min, int max) => throw null;
        public static float Range(float min, float max) => throw null;
        public static Vector2 insideUnitCircle => throw null;
    }
    public sealed class Resources
    {
        public static Object Load(string path) => throw null;
        public static Object Load(string path, Type systemTypeInstance) => throw null;
        public static AsyncOperation UnloadUnusedAssets() => throw null;
    }
    public class PlayerPrefs
    {
        public static int GetInt(string key) => throw null;
        public static int GetInt(string key, int defaultValue) => throw null;
        public static void SetInt(string key, int value) { }
        public static string GetString(string key, string defaultValue) => throw null;
        public static void SetString(string key, string value) { }
        public static void Save() { }
        public static void DeleteKey(string key) { }
        public static void DeleteAll() { }
    }
    public class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) { }
    }
    public enum ScreenOrientation { Portrait = 1 }
    public sealed class Screen
    {
        public static int width => throw null;
        public static int height => throw null;
        public static bool fullScreen { get => throw null; set { } }
        public static ScreenOrientation orientation { get => throw null; set { } }
    }
    public class Application
    {
        public static void OpenURL(string url) { }
        public static string temporaryCachePath => throw null;
        public static string persistentDataPath => throw null;
        public static string dataPath => throw null;
        public static void CaptureScreenshot(string filename, int superSize) { }
        public static string productName => throw null;
        public static string version => throw null;
        public static bool isPlaying => throw null;
        public static void Quit() { }
        public static int targetFrameRate { get => throw null; set { } }
    }
    public sealed class QualitySettings { public static int vSyncCount { get => throw null; set { } } }
    public sealed class Gizmos { public static void DrawWireCube(Vector3 center, Vector3 size) { } }
    public class GUI { public static string TextArea(Rect position, string text) => throw null; }
    public class Renderer : Component
    {
        public Material material { get => throw null; set { } }
        public bool enabled { get => throw null; set { } }
        public string sortingLayerName { get => throw null; set { } }
        public int sortingOrder { get => throw null; set { } }
    }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite { get => throw null; set { } } }
    public class Material : Object { public int renderQueue { get => throw null; set { } } }
    public sealed class Sprite : Object { }
    public sealed class AudioClip : Object { }
    public sealed class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip) { } }
    public class TextAsset : Object
    {
        public string text => throw null;
        public override string ToString() => throw null;   // Unity: returns text (MyCSVLoad.SplitCsvGrid relies on it)
    }
    public sealed class ParticleSystem : Component
    {
        public int particleCount => throw null;
        public void Play() { }
        public void Stop() { }
    }
    public sealed class WWW : IDisposable
    {
        public WWW(string url) { }
        public bool isDone => throw null;
        public string error => throw null;
        public string text => throw null;
        public byte[] bytes => throw null;
        public string url => throw null;
        public void Dispose() { }
    }
    public static class Social
    {
        public static SocialPlatforms.ILeaderboard CreateLeaderboard() => throw null;
        public static void ShowLeaderboardUI() { }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { }
        public static void ReportScore(long score, string board, Action<bool> callback) { }
        public static void LoadScores(string leaderboardID, Action<SocialPlatforms.IScore[]> callback) { }
    }
}
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour { public Color color { get => throw null; set { } } }
    public class Text : Graphic { public string text { get => throw null; set { } } }
    public class Image : Graphic
    {
        public Sprite sprite { get => throw null; set { } }
        public float fillAmount { get => throw null; set { } }
        public void SetNativeSize() { }
    }
    public class Outline : Behaviour { public Color effectColor { get => throw null; set { } } }
}
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get => throw null; set { } }
        public bool IsPointerOverGameObject(int pointerId) => throw null;
    }
}
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { }
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => throw null;
    }
}
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }
}
namespace UnityEngine.SocialPlatforms.GameCenter { public class GameCenterPlatform { } }
