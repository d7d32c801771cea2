using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全画面のアルファ演出. Each Alpha entry moves the alpha of the Image on its object from one value
/// (0..255) to another over the seconds, then sends the named method to the target.
/// </summary>
public class uGUI_EffectCanvas : MonoBehaviour
{
    public static uGUI_EffectCanvas Instance;
    public AlphaMover[] Alpha;

    void Awake()
    {
        Instance = this;
    }

    public class AlphaMover : MonoBehaviour
    {
        private float From, To, MoveTime, Elapsed;
        private GameObject goTarget;
        private string stFunctionName;

        void Awake()
        {
            enabled = false;    //MoveAlpha_SetData で動き出す
        }

        public void MoveAlpha_SetData(int from, int to, GameObject target, string callbackMethod, float time)
        {
            From = from / 255f;
            To = to / 255f;
            MoveTime = time;
            Elapsed = 0f;
            goTarget = target;
            stFunctionName = callbackMethod;
            SetAlpha(From);
            enabled = true;
        }

        void Update()
        {
            Elapsed += Time.deltaTime;
            SetAlpha(From + (To - From) * Mathf.Clamp01(Elapsed / MoveTime));
            if (Elapsed < MoveTime) return;
            enabled = false;
            goTarget.SendMessage(stFunctionName);
        }

        void SetAlpha(float a)
        {
            Image img = GetComponent<Image>();
            Color c = img.color;
            c.a = a;
            img.color = c;
        }
    }
}
