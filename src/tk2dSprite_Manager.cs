using UnityEngine;

/// <summary>
/// 立ち絵 (story portrait). Change_Sprite picks the sprite whose name is the three-character key
/// (face + stand type + "0"); the group's sorting value and brightness are put on the renderer
/// every frame, so the speaker is drawn in front at full brightness and the others dimmed.
/// </summary>
public class tk2dSprite_Manager : MonoBehaviour
{
    public Sprite[] Sprites;            //立ち絵 名前がキー "000" など
    public SpriteGroup tk2d_SpGroup = new SpriteGroup();

    [System.Serializable]
    public class SpriteGroup
    {
        public int sortingLayerName;    //描画順 (話し手 3)
        public byte Color32Brightness = 255;    //明るさ (話し手 255, その他 150)
    }

    public void Change_Sprite(string spriteKey)
    {
        GetComponent<SpriteRenderer>().sprite = System.Array.Find(Sprites, s => s.name == spriteKey);
    }

    void LateUpdate()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        float b = tk2d_SpGroup.Color32Brightness / 255f;
        sr.sortingOrder = tk2d_SpGroup.sortingLayerName;
        sr.color = new Color(b, b, b, sr.color.a);
    }
}
