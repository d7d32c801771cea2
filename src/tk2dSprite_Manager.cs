using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GetComponent<tk2dSprite_Manager>() on Resources/AdventureChara/* -> MonoBehaviour.
public class tk2dSprite_Manager : UnityEngine.MonoBehaviour
{
    public SpriteGroup tk2d_SpGroup;                  // field type name is a placeholder
    public void Change_Sprite(string spriteKey) { }   // 3-char key face+stand+"0", e.g. "000"
    public class SpriteGroup
    {
        public int sortingLayerName;                  // NOTE: assigned an int (1..3) in MessageBox_Manager.cs:808
        public byte Color32Brightness;                // 150 or 255
    }
}
