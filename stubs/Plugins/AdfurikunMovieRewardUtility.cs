// Stands in for the Adfurikun reward video plug-in: a video is ready once initialised, "plays" for a few seconds and
// reports its end to the source object's MovieRewardCallback (status, API version, app id), as the plug-in does.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        ADF_Status_PrepareSuccess = 1, ADF_Status_PrepareFailure = 2,
        ADF_Status_PlayingSuccess = 3, ADF_Status_PlayingFailure = 4,
    }

    GameObject srcObject;
    bool prepared;

    public void setMovieRewardSrcObject(GameObject src) { srcObject = src; }

    public void initializeMovieReward()
    {
        prepared = true;
        Debug.Log("[Adfurikun] video ready");
        Callback(ADF_MovieStatus.ADF_Status_PrepareSuccess);
    }

    public bool isPreparedMovieReward() { return prepared; }

    public void playMovieReward()
    {
        prepared = false;
        Debug.Log("[Adfurikun] video playing");
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(3f);
        Debug.Log("[Adfurikun] video finished");
        Callback(ADF_MovieStatus.ADF_Status_PlayingSuccess);
    }

    void Callback(ADF_MovieStatus status)
    {
        if (srcObject != null) srcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "stand-in", "stand-in" });
    }
}
