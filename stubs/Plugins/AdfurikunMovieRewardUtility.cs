using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Adfurikun movie reward
public class AdfurikunMovieRewardUtility : UnityEngine.MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        ADF_Status_PrepareSuccess = 1, ADF_Status_PrepareFailure = 2,
        ADF_Status_PlayingSuccess = 3, ADF_Status_PlayingFailure = 4,
    }
}
