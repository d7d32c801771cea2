using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public Sprite[] sprites;

    public Image image;
    int i;

    public void Next(){
        i++;
        // Clamped so paging stops at the first and last sprite instead of wrapping.
        i = Mathf.Clamp(i,0,sprites.Length - 1);
        this.SetImage ();
    }

    public void Back(){
        i--;
        i = Mathf.Clamp(i,0,sprites.Length - 1);
        this.SetImage ();
    }

    void SetImage(){
        image.sprite = sprites[i];
        image.SetNativeSize ();
    }
}
