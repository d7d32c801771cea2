/*
 * Sets how full the score bar is and, once the star scores are known, places each star mark along
 * the bar in proportion to its score over the three-star score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The score bar, full at the three-star score, with a mark where each star is reached.
public class ProgressBarScript : MonoBehaviour
{
    public static ProgressBarScript Instance;
    public Image bar;
    public RectTransform[] stars = new RectTransform[3];
    void Awake() {
        Instance = this;
    }
    public void PrepareStars() {
        GameControl gc = SingletonMB<GameControl>.Instance;
        int[] scores = { gc.star1, gc.star2, gc.star3 };
        float width = bar.GetComponent<RectTransform>().rect.width;
        for(int i = 0; i < stars.Length; i++) {
            // The ratio minus 0.5, times the width, gives an offset from the middle of the bar, so
            // star3 lands at +width/2; with width 400, star1 300 and star3 1000, star1's x is 400
            // × (0.3 − 0.5) = −80.
            stars[i].anchoredPosition = new Vector2(width * ((float)scores[i] / gc.star3 - 0.5f), stars[i].anchoredPosition.y);
        }
    }
    public void ResetBar() {
        UpdateDisplay(0);
    }
    public void UpdateDisplay(float fraction) {
        bar.fillAmount = fraction;
    }
}
