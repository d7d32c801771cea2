using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map's stages, one DemoButton object a stage from stage 1 up, and the player's marker. A click on stage 1, or on a
/// stage whose previous stage is cleared, raises LevelSelected; a click on a stage not yet reached does nothing. GoToLevel
/// walks the marker there stage by stage, then raises LevelReached. Each stage shows its stars (children Star1..Star3)
/// and whether it is cleared (child Clear), read through IMapProgressManager.
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public static LevelsMap _instance;
    public static event EventHandler<LevelReachedEventArgs> LevelSelected;
    public static event EventHandler<LevelReachedEventArgs> LevelReached;

    public List<DemoButton> MapLevels = new List<DemoButton>();
    public Transform Character;                          // the marker; it rides on the stage it stands on
    private Vector3 CharacterOffset = new Vector3(0, 0.5f, -1);
    public MapCamera MapCamera;                          // follows the marker
    private float StepTime = 0.5f;                        // seconds of one stage's step
    private float WarpTime = 0.5f;                        // seconds of a warp before LevelReached

    private int characterLevel;
    private IMapProgressManager progress;

    void Awake()
    {
        _instance = this;
        for (int i = 0; i < MapLevels.Count; i++)
        {
            var number = i + 1;
            MapLevels[i].Click += (sender, e) =>
            {
                if (number > 1 && progress.LoadLevelComplete(number - 1) != 1) return;
                if (LevelSelected != null) LevelSelected(this, new LevelReachedEventArgs(number));
            };
        }
    }

    void Start()
    {
        progress = FindObjectsOfType<MonoBehaviour>().OfType<IMapProgressManager>().First();
        for (int i = 0; i < MapLevels.Count; i++)
        {
            var stage = MapLevels[i].transform;
            int stars = progress.LoadLevelStarsCount(i + 1);
            for (int s = 1; s <= 3; s++) stage.Find("Star" + s).gameObject.SetActive(s <= stars);
            stage.Find("Clear").gameObject.SetActive(progress.LoadLevelComplete(i + 1) == 1);
        }
        Place(Mathf.Clamp(SingletonMB<PrefsManager>.Instance.Load_StageLevel(), 1, MapLevels.Count));
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    public List<DemoButton> GetMapLevels()
    {
        return MapLevels;
    }

    /// <summary>Walks the marker stage by stage to the stage, then raises LevelReached.</summary>
    public static void GoToLevel(int number)
    {
        _instance.StopAllCoroutines();
        _instance.StartCoroutine(_instance.Walk(number));
    }

    /// <summary>Puts the marker on the stage at once. With stay false it warps on: LevelReached follows after WarpTime.</summary>
    public static void GoToLevel_Teleportation(int number, bool stay)
    {
        _instance.StopAllCoroutines();
        _instance.Place(number);
        if (!stay) _instance.StartCoroutine(_instance.Reach(number, _instance.WarpTime));
    }

    IEnumerator Walk(int number)
    {
        Character.SetParent(transform, true);
        while (characterLevel != number)
        {
            int next = characterLevel + Math.Sign(number - characterLevel);
            Vector3 from = MapLevels[characterLevel - 1].transform.position, to = MapLevels[next - 1].transform.position;
            for (float t = 0; t < StepTime; t += Time.deltaTime)
            {
                Move(Vector3.Lerp(from, to, t / StepTime));
                yield return null;
            }
            characterLevel = next;
        }
        Place(number);
        yield return Reach(number, 0);
    }

    IEnumerator Reach(int number, float wait)
    {
        yield return new WaitForSeconds(wait);
        if (LevelReached != null) LevelReached(this, new LevelReachedEventArgs(number));
    }

    void Place(int number)
    {
        characterLevel = number;
        Character.SetParent(MapLevels[number - 1].transform, true);
        Move(MapLevels[number - 1].transform.position);
    }

    void Move(Vector3 stagePosition)
    {
        Character.position = stagePosition + CharacterOffset;
        MapCamera.SetPosition(stagePosition);
    }
}
