/*
 * Handles animation-end callbacks by GameObject name: "PrePlay" moves the level to boost
 * preparation and hides itself, the listed popup words and "refresh" only hide, and Sound_PreComp
 * plays the completion sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationManager : MonoBehaviour
{
    public void OnFinished()
    {
        // A name not listed here does nothing, so renaming an object in the scene drops its
        // handling.
        switch (base.name)
        {
            case "PrePlay":
                LevelManager.THIS.gameStatus = GameState.PrepareBoosts;
                base.gameObject.SetActive(false);
                break;
            case "gratzWord1":
            case "gratzWord2":
            case "gratzWord3":
            case "NoMoreMatches":
            case "CompleteLabel":
                base.gameObject.SetActive(false);
                break;
            case "refresh":
                base.gameObject.SetActive(false);
                break;
        }
    }

    public void Sound_PreComp()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.SE_completed);
    }
}
