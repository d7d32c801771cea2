using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationSetting : UnityEngine.MonoBehaviour
{
    public static LocalizationSetting Instance;
    public enumLanguage SelectLanguage;
}
