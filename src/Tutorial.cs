/*
 * Pages through sprites with Next and Back, clamping the page to the array bounds and resizing the
 * Image to each sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public Sprite[] sprites;

    public Image image;
    int page;

    public void Next(){
        page++;
        page = Mathf.Clamp(page,0,sprites.Length - 1);
        this.SetImage ();
    }

    public void Back(){
        page--;
        page = Mathf.Clamp(page,0,sprites.Length - 1);
        this.SetImage ();
    }

    void SetImage(){
        image.sprite = sprites[page];
        image.SetNativeSize ();
    }
}
