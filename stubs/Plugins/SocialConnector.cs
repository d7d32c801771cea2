using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// SocialConnector (anchan828/social-connector)
public class SocialConnector
{
    public static void Share(string text, string url, string textureUrl) { }
}
